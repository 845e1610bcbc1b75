/*
 * Rebuilds the rows of one shop panel from PlayerInfo: Refresh removes the rows it made before,
 * then adds one row per weapon, one per item type, or, for any other m_Type, a single
 * watch-a-video row. AddRow instantiates m_RowPrefab under this panel and stacks it by index. It
 * also sets the row button's MUIMessage to send a command to m_Target, with the row index as its
 * data.
 */
using UnityEngine;

public class UIShopItemPanel : MonoBehaviour
{
	public UIShopTab.SHOP_STATE m_Type;
	public GameObject m_RowPrefab;
	public GameObject m_Target;
	public int PanelHeight;

	public void Refresh()
	{
		// Only children whose names start with Row, as AddRow names them, are destroyed; any other
		// child of the panel stays.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			if(transform.GetChild(i).gameObject.name.StartsWith("Row"))
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}

		PlayerInfo tInfo = PlayerInfo.Instance();
		bool tCn = tInfo.PlayerLanguage == 0;
		if(m_Type == UIShopTab.SHOP_STATE.WEAPON)
		{
			for(int i = 0; i < tInfo.GetWeaponCount(); i++)
			{
				Weapon tWeapon = tInfo.GetWeapon(i);
				// Unowned weapons show Buy and send the buy command; owned ones send the equip
				// command, labelled Equipped at GetCurrentWeapon's index and Equip elsewhere.
				string tLabel = !tWeapon.IsOwned ? (tCn ? "购买" : "Buy") : i == tInfo.GetCurrentWeapon() ? (tCn ? "已装备" : "Equipped") : (tCn ? "装备" : "Equip");
				AddRow(i, tWeapon.Name, (tWeapon.IsCash ? "$" : "@") + tWeapon.Price, tWeapon.IsOwned ? MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_EQUIP : MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BUY_WEAPON, "" + i, tLabel);
			}
		}
		else if(m_Type == UIShopTab.SHOP_STATE.ITEM)
		{
			for(int i = 0; i < tInfo.GetItemTypeCount(); i++)
			{
				ShopItem tItem = tInfo.GetItem(i);
				AddRow(i, tItem.Name[tInfo.PlayerLanguage], (tItem.IsCash ? "$" : "@") + tItem.Price, MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BUY_ITEM, "" + i, tInfo.GetItemCount(i) + "/" + tItem.MaxCount);
			}
		}
		else
		{
			AddRow(0, tCn ? "观看视频获得元宝" : "Watch a video for cash", "", MUIMessage.UICommand.UI_COMMAND_MAP_SHOP_BUY_SERVICE, "1", tCn ? "观看" : "Watch");
		}
	}

	private void AddRow(int aIndex, string aName, string aPrice, MUIMessage.UICommand aCommand, string aData, string aLabel)
	{
		GameObject tRow = (GameObject)Instantiate(m_RowPrefab);
		tRow.transform.parent = transform;
		// Rows step down 60 units from the top edge: PanelHeight 300 gives 150 - 60*(0+0.5) = 120
		// for row 0 and 60 for row 1; PanelHeight/2 is integer division.
		tRow.transform.localPosition = new Vector3(0, PanelHeight / 2 - 60 * (aIndex + 0.5f), 0);
		tRow.transform.localScale = Vector3.one;
		tRow.name = "Row" + aIndex;
		tRow.transform.FindChild("Name").GetComponent<UILabel>().text = aName;
		tRow.transform.FindChild("Price").GetComponent<UILabel>().text = aPrice;
		Transform tButton = tRow.transform.FindChild("Button");
		MUIMessage tMessage = tButton.GetComponent<MUIMessage>();
		tMessage.target = m_Target;
		tMessage.command = aCommand;
		tMessage.commandData = aData;
		tButton.FindChild("Label").GetComponent<UILabel>().text = aLabel;
	}
}
