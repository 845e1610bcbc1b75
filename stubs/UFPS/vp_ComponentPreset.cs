// Stand-in for UFPS's vp_ComponentPreset: only its helper that reads the tokens "keyword x y z" as a Vector3.
using System.Globalization;
using UnityEngine;

public class vp_ComponentPreset
{
	public static Vector3 ArgsToVector3(string[] aArgs)
	{
		return new Vector3(float.Parse(aArgs[1], CultureInfo.InvariantCulture),
		                   float.Parse(aArgs[2], CultureInfo.InvariantCulture),
		                   float.Parse(aArgs[3], CultureInfo.InvariantCulture));
	}
}
