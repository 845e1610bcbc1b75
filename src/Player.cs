/*
 * Holds the hunter's state: mouse look, the aim sway, a stabilizer meter, the combo count and the
 * list of kills. Awake finds the child camera and shooter and creates the kill list before any
 * prey can add to it. InitWeapon must run before Fire, because PlayerShooter reads CurrentWeapon.
 * Fire and Aim are ignored unless IsControl is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	public bool IsControl;
	public Weapon CurrentWeapon;
	public PlayerCamera MyCamera;
	public PlayerShooter CurrentShooter;
	public bool IsStable;
	public List<AIController.PreyType> m_HuntingResult;
	public float Sensitivity = 1f;

	bool m_IsAim;
	float m_StableValue = 1f;
	int m_Combo;
	float m_Yaw;
	float m_Pitch;

	public bool CanStable
	{
		get { return m_StableValue > 0f; }
	}

	void Awake()
	{
		MyCamera = GetComponentInChildren<PlayerCamera>();
		CurrentShooter = GetComponentInChildren<PlayerShooter>();
		m_HuntingResult = new List<AIController.PreyType>();
	}

	void Start()
	{
		m_Yaw = transform.eulerAngles.y;
	}

	void Update()
	{
		if(IsStable)
		{
			// The meter drains at 0.2 per second while stabilizing, so a full meter lasts 5
			// seconds. At empty, stabilizing is switched off.
			m_StableValue -= 0.2f * Time.deltaTime;
			if(m_StableValue <= 0f)
			{
				m_StableValue = 0f;
				IsStable = false;
			}
		}
		else
		{
			// It refills at 0.1 per second up to 1, so a full refill takes 10 seconds.
			m_StableValue = Mathf.Min(1f, m_StableValue + 0.1f * Time.deltaTime);
		}

		if(IsControl)
		{
			m_Yaw += Input.GetAxis("Mouse X") * Sensitivity;
			// Pitch is clamped to ±80 degrees and yaw is unbounded. Subtracting Mouse Y makes
			// moving the mouse up tilt the view up.
			m_Pitch = Mathf.Clamp(m_Pitch - Input.GetAxis("Mouse Y") * Sensitivity, -80f, 80f);
		}

		// While aiming without the stabilizer, the camera drifts 0.3 degrees in a slow circle
		// driven by sine and cosine of time.
		float tSway = (m_IsAim && !IsStable) ? 0.3f : 0f;
		// Yaw turns the whole body, while pitch and sway turn only the camera.
		transform.rotation = Quaternion.Euler(0, m_Yaw, 0);
		MyCamera.transform.localRotation = Quaternion.Euler(m_Pitch + tSway * Mathf.Sin(Time.time), tSway * Mathf.Cos(Time.time), 0);
	}

	public void InitWeapon()
	{
		CurrentWeapon = PlayerInfo.Instance().GetWeapon(PlayerInfo.Instance().GetCurrentWeapon());
		// The weapon starts with a full clip each time it is initialised.
		CurrentWeapon.Clips = CurrentWeapon.ClipSize;
	}

	public void Aim()
	{
		if(IsControl)
		{
			m_IsAim = !m_IsAim;
		}
	}

	public bool isAim()
	{
		return m_IsAim;
	}

	public void Fire()
	{
		if(IsControl)
		{
			CurrentShooter.Fire();
		}
	}

	public float Stable()
	{
		return m_StableValue;
	}

	public int ComboCount()
	{
		return m_Combo;
	}

	public void SetCombo()
	{
		m_Combo++;
	}

	public void CancelCombo()
	{
		m_Combo = 0;
	}

	public int HuntingCount()
	{
		return m_HuntingResult.Count;
	}
}
