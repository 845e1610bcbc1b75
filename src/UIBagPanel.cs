/*
 * Lists the usable bag items as rows under this object. Each row's button sends BAG_USEITEM with
 * the item index as its data.
 */
using UnityEngine;

public class UIBagPanel : MonoBehaviour
{
	public GameObject m_RowPrefab;
	public GameObject m_Target;

	void OnEnable()
	{
		// The list is rebuilt every time the panel is shown, so counts are current.
		RefreshItem();
	}

	public void RefreshItem()
	{
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			// Only children named Row are removed, so other children of the panel stay.
			if(transform.GetChild(i).name.StartsWith("Row"))
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}

		int tLang = PlayerInfo.Instance().PlayerLanguage;
		int tRows = 0;
		// Only items 0 and 2 are listed, the first and third items PlayerInfo adds. Items with
		// zero held get no row.
		foreach(int i in new int[] { 0, 2 })
		{
			int tCount = PlayerInfo.Instance().GetItemCount(i);
			if(tCount <= 0)
			{
				continue;
			}

			GameObject tRow = (GameObject)Instantiate(m_RowPrefab);
			tRow.transform.parent = transform;
			tRow.name = "Row" + tRows;
			// Rows are placed 60 units apart going down, numbered only over the rows actually
			// shown.
			tRow.transform.localPosition = new Vector3(0, -60 * tRows, 0);
			tRow.transform.localScale = Vector3.one;
			tRow.transform.FindChild("Name").GetComponent<UILabel>().text = PlayerInfo.Instance().GetItem(i).Name[tLang];
			tRow.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + tCount;

			Transform tButton = tRow.transform.FindChild("Button");
			MUIMessage tMessage = tButton.GetComponent<MUIMessage>();
			tMessage.command = MUIMessage.UICommand.UI_COMMAND_HUNTING_BAG_USEITEM;
			tMessage.commandData = "" + i;
			tMessage.target = m_Target;
			tButton.FindChild("Label").GetComponent<UILabel>().text = tLang == 0 ? "使用" : "Use";
			tRows++;
		}
	}
}
