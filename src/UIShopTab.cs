/*
 * Switches the shop among weapon, item and service panels: setState activates only the chosen
 * panel tree and has its UIShopItemPanel rebuild its rows, and InitTab starts on weapons.
 */
using UnityEngine;

public class UIShopTab : MonoBehaviour
{
	public enum SHOP_STATE
	{
		WEAPON,
		ITEM,
		SERVICE
	}

	public GameObject m_WeaponPanel;
	public GameObject m_ItemPanel;
	public GameObject m_ServicePanel;

	private SHOP_STATE m_State;

	public void InitTab()
	{
		setState(SHOP_STATE.WEAPON);
	}

	public void setState(SHOP_STATE aState)
	{
		m_State = aState;
		m_WeaponPanel.SetActiveRecursively(aState == SHOP_STATE.WEAPON);
		m_ItemPanel.SetActiveRecursively(aState == SHOP_STATE.ITEM);
		m_ServicePanel.SetActiveRecursively(aState == SHOP_STATE.SERVICE);
		Refresh();
	}

	public void Refresh()
	{
		// Any state other than WEAPON or ITEM falls through to the service panel.
		GameObject tPanel = m_State == SHOP_STATE.WEAPON ? m_WeaponPanel : m_State == SHOP_STATE.ITEM ? m_ItemPanel : m_ServicePanel;
		tPanel.GetComponent<UIShopItemPanel>().Refresh();
	}
}
