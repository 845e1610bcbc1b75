/*
 * Base class for level scenes, which receive every UI command through IMUIMessageListener.Message.
 * It also provides a timed popup: SetPop must be given the panel before Pop is used, and
 * subclasses must call PopUpdate each frame, because Unity does not call it itself.
 */
using UnityEngine;

public abstract class SceneManager : MonoBehaviour, IMUIMessageListener
{
	/// <summary>
	/// This table is indexed first by message and then by PlayerLanguage.
	/// </summary>
	public static string[][] PopInfo = new string[][] {
		new string[]{ "金币不足", "Not enough money" },
		new string[]{ "等级不足", "Level too low" },
		new string[]{ "元宝不足", "Not enough cash" },
		new string[]{ "数量已达上限", "Limit reached" },
		new string[]{ "", "" },
		new string[]{ "获得", "Received" },
		new string[]{ "购买失败", "Purchase failed" },
		new string[]{ "暂未开放", "Not open yet" }
	};

	protected int m_State;
	protected float m_LoadProgress;

	private GameObject m_PopPanel;
	private float m_PopTime;

	public abstract void SetState(int aNextState);

	public abstract void Message(GameObject aObj, MUIMessage.UICommand aCommand, string aData);

	public void SetPop(GameObject aPopPanel)
	{
		m_PopPanel = aPopPanel;
		// The panel starts hidden as soon as it is assigned.
		m_PopPanel.SetActiveRecursively(false);
	}

	public void Pop(string aText, float aTime)
	{
		m_PopPanel.SetActiveRecursively(true);
		m_PopPanel.GetComponentInChildren<UILabel>().text = aText;
		// A time of zero or less leaves the popup shown, because PopUpdate only counts down a
		// positive time.
		m_PopTime = aTime;
	}

	public void PopUpdate()
	{
		if(m_PopTime > 0)
		{
			m_PopTime -= Time.deltaTime;
			if(m_PopTime <= 0)
			{
				m_PopPanel.SetActiveRecursively(false);
			}
		}
	}
}
