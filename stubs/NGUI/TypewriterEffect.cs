// Stand-in for NGUI's TypewriterEffect: shows its UILabel's text a few characters at a time, then removes itself.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	private UILabel m_Label;
	private string m_Full;
	private string m_Shown;
	private int m_Frames;

	void Update()
	{
		if(m_Label == null)
		{
			m_Label = GetComponent<UILabel>();
			if(m_Label == null)
				return;
		}
		// Someone else set the text: start over with it.
		if(m_Full == null || m_Label.text != m_Shown)
		{
			m_Full = m_Label.text ?? "";
			m_Frames = 0;
		}
		// Counted in frames of unscaled time, so it also types while Time.timeScale is 0.
		m_Frames++;
		int tCount = Mathf.Min(m_Full.Length, (int)(m_Frames * charsPerSecond * Engine.FrameTime));
		m_Shown = m_Full.Substring(0, tCount);
		m_Label.text = m_Shown;
		if(tCount == m_Full.Length)
			Destroy(this);
	}
}
