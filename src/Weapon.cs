/*
 * Holds one weapon's shop data (price, cash flag, ownership) with its firing and crosshair
 * settings.
 */
using UnityEngine;

public class Weapon
{
	public string Name;
	public int Price;
	public bool IsCash;
	public bool IsOwned;
	public float Damage;
	public float Range;
	public int ClipSize;
	public int Clips;
	public float FireInterval;
	public Texture m_Crosshair;
	public Texture m_Snipe;
	public Texture m_Snipe_bg;
}
