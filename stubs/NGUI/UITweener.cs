// Stand-in for NGUI's UITweener: moves a value from its start to its end over duration seconds of unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float m_Factor;
	private int m_Direction = 1;

	public void Play(bool aForward)
	{
		m_Direction = aForward ? 1 : -1;
		enabled = true;
	}

	public void Reset()
	{
		m_Factor = m_Direction > 0 ? 0f : 1f;
	}

	protected abstract void OnUpdate(float aFactor);

	protected void Update()
	{
		// Unscaled frame time: tweens keep going while Time.timeScale is 0 (the hunt's menu).
		m_Factor = Mathf.Clamp01(m_Factor + m_Direction * (duration > 0f ? Engine.FrameTime / duration : 1f));
		OnUpdate(m_Factor);

		if(m_Factor == (m_Direction > 0 ? 1f : 0f))
		{
			enabled = false;
			if(eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this);
		}
	}
}
