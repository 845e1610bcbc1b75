/*
 * Builds one row per prey type killed, showing its icon and how many were killed. The rows appear
 * in the order each type was first killed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHuntingResultPanel : MonoBehaviour
{
	public GameObject m_RowPrefab;

	public void InitItem(List<AIController.PreyType> aResult)
	{
		// Only rows from an earlier call are removed.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			if(transform.GetChild(i).name.StartsWith("Row"))
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}

		// The distinct types keep first-kill order. For example, Allosaurus, Beginning, Allosaurus
		// gives an Allosaurus row x2 and a Beginning row x1.
		List<AIController.PreyType> tTypes = new List<AIController.PreyType>();
		foreach(AIController.PreyType tType in aResult)
		{
			if(!tTypes.Contains(tType))
			{
				tTypes.Add(tType);
			}
		}

		for(int i = 0; i < tTypes.Count; i++)
		{
			AIController.PreyType tType = tTypes[i];
			GameObject tRow = (GameObject)Instantiate(m_RowPrefab);
			tRow.transform.parent = transform;
			tRow.name = "Row" + i;
			tRow.transform.localPosition = new Vector3(0, -60 * i, 0);
			tRow.transform.localScale = Vector3.one;
			// Young and adult are separate types, so they get separate rows with the same icon.
			tRow.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = AIController.GetIconName(tType);
			tRow.transform.FindChild("Count").GetComponent<UILabel>().text = "x" + aResult.FindAll(t => t == tType).Count;
		}
	}
}
