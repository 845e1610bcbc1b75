// Stand-in for UFPS's vp_DecalManager: keeps bullet holes and destroys the oldest past MaxDecals.
using System.Collections.Generic;
using UnityEngine;

public class vp_DecalManager
{
	public static int MaxDecals = 100;

	private static List<GameObject> m_Decals = new List<GameObject>();

	public static void Add(GameObject aDecal)
	{
		m_Decals.RemoveAll(tDecal => tDecal == null);
		m_Decals.Add(aDecal);
		while(m_Decals.Count > MaxDecals)
		{
			Object.Destroy(m_Decals[0]);
			m_Decals.RemoveAt(0);
		}
	}
}
