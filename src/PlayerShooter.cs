/*
 * Fires bullets from the player's current weapon, enforcing a cooldown and clip count. Awake finds
 * the owning Player up the hierarchy. Fire spawns and configures a bullet, and Update counts the
 * cooldown down. LoadFireTime reports cooldown progress as 0 to 1.
 */
using UnityEngine;

public class PlayerShooter : MonoBehaviour
{
	public GameObject BulletPrefab;

	Player m_Player;
	float m_FireTime;

	void Awake()
	{
		// The search starts on this object and climbs through its parents until a Player is found.
		for(Transform t = transform; m_Player == null && t != null; t = t.parent)
		{
			m_Player = t.GetComponent<Player>();
		}
	}

	void Update()
	{
		m_FireTime = Mathf.Max(0f, m_FireTime - Time.deltaTime);
	}

	public void Fire()
	{
		Weapon tWeapon = m_Player.CurrentWeapon;
		// Firing is refused while the cooldown runs or the clip is empty.
		if(m_FireTime > 0f || tWeapon.Clips <= 0)
		{
			return;
		}

		GameObject tBullet = (GameObject)Instantiate(BulletPrefab, transform.position, transform.rotation);
		vp_Bullet tComp = tBullet.GetComponent<vp_Bullet>();
		tComp.m_player = m_Player;
		tComp.Damager = tWeapon.Damage;
		tComp.Range = tWeapon.Range;

		tWeapon.Clips--;
		m_FireTime = tWeapon.FireInterval;
	}

	public float LoadFireTime()
	{
		if(m_FireTime <= 0f)
		{
			return 1f;
		}
		// For example, with a FireInterval of 0.8 and 0.2 seconds left, the result is 1 − 0.25 =
		// 0.75.
		return Mathf.Clamp01(1f - m_FireTime / m_Player.CurrentWeapon.FireInterval);
	}

	public void ReloadClip()
	{
		m_Player.CurrentWeapon.Clips = m_Player.CurrentWeapon.ClipSize;
	}
}
