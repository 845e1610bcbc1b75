// Stand-in for the AdColony video ad plugin, an ad service that is not rebuilt: no video can be shown here, so every V4VC offer answers "not rewarded".
using UnityEngine;

public static class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static V4VCResultDelegate OnV4VCResult;

	private static string m_AppVersion;
	private static string m_AppId;
	private static string[] m_ZoneIds;

	public static void Configure(string aAppVersion, string aAppId, params string[] aZoneIds)
	{
		m_AppVersion = aAppVersion;
		m_AppId = aAppId;
		m_ZoneIds = aZoneIds;
	}

	public static void OfferV4VC(bool aShowPopup)
	{
		if(OnV4VCResult != null)
			OnV4VCResult(false, "", 0);
	}
}
