/*
 * Holds one hunting area's settings, read from a slash-separated string. ToString writes the
 * fields back in the same order Init reads them. The static name table gives each area's name by
 * language index.
 */
using UnityEngine;

public class HuntingAreaInfo
{
	// 四个地方的名字
	public static string[][] AreaName 	= { new string[]{ "训练场", "Training" },
											new string[]{ "黄金沙漠", "Desert" },
	                                        new string[]{ "死亡山谷", "Ravine" },
											new string[]{ "迷雾沼泽", "Forest" } };
	// 状态: 0:未开放，1:我当前没有开放的，2:可以挑战已经通关，3:当前要打的
	public int State;
	// 当前地方需要的等级
	public int Level;
	// 最大限制提升多少排名
	public int Rang;
	// 当前地方需要的元宝个数
	public int Cost;
	// 是否需要元宝提升排名
	public bool IsCash;
	// 地方的位置(百分比)
	public Vector2 Pos;
	
	public void Init(string aData)
	{
		// Needs at least seven parts. Convert throws on a missing or unparsable part, and a bool
		// is read as "True" or "False".
		string[] s_tmp = aData.Split('/');
		State 	= System.Convert.ToInt32(s_tmp[0]);
		Level 	= System.Convert.ToInt32(s_tmp[1]);
		Rang 	= System.Convert.ToInt32(s_tmp[2]);
		Cost 	= System.Convert.ToInt32(s_tmp[3]);
		IsCash 	= System.Convert.ToBoolean(s_tmp[4]);
		Pos.x 	= System.Convert.ToSingle(s_tmp[5]);
		Pos.y 	= System.Convert.ToSingle(s_tmp[6]);
	}
	
	public static string GetName(int aIndex)
	{
		// The second index is the player's language: 0 picks the first name, 1 the second.
		return AreaName[aIndex][PlayerInfo.Instance().PlayerLanguage];
	}
	
	public override string ToString()
	{
		return string.Empty + State + "/" + Level + "/" + Rang + "/" + Cost + "/" + IsCash.ToString()+ "/" + Pos.x + "/" + Pos.y;
	}
}
