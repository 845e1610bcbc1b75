/*
 * Tests the hunting scene from entry to result. The areas covered are loading, the clock and
 * lessons, aiming, damage by body part and species, kill pay and combos, the bag and pause menu,
 * the time-out rating with its saved data, prey spawning and animation setup. Hunt builds a fresh
 * Play with a fixed seed and an optional setup, and Enter clicks through the map and detail board,
 * then steps frames until loading ends. Put then turns and moves a prey so that a part's box lies
 * on the camera's forward ray, and a Fire click aims there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using PT = AIController.PreyType;

public class HuntTests
{
	static PlayerInfo Info { get { return Play.Info; } }
	static HuntingScene Scene { get { return Play.Find("HuntingScene").GetComponent<HuntingScene>(); } }
	static Player Me { get { return Play.Find("FPSPlayer(Clone)").GetComponent<Player>(); } }
	static Transform Cam { get { return Play.Find("FPSCamera").transform; } }
	/// <summary>
	/// The clock label ends in 's', as in "118.0s"; trimming it leaves seconds to compare.
	/// </summary>
	static float Clock { get { return float.Parse(Play.Text("TimeLab").TrimEnd('s')); } }
	/// <summary>
	/// Counts only root objects with exactly that name, so a bullet parented under the terrain is
	/// not counted.
	/// </summary>
	static int Count(string aName) { return Engine.Roots.Count(g => g.name == aName); }

	// Fresh data and aSetup, then map lesson, area, detail lesson, OK; runs frames until loading ends (aBar: the bar's values).
	static Play Hunt(System.Action aSetup = null, int aArea = 0, int aW = 1280, int aH = 720, List<float> aBar = null)
	{
		Play tPlay = new Play(null, aW, aH);
		// The seed is set after the Play is built but before aSetup runs, so a setup that sets its
		// own seed (as the prey-count loop does) overrides the 3.
		Random.seed = 3;
		if(aSetup != null) aSetup();
		return Enter(tPlay, aArea, aBar);
	}

	static Play Enter(Play aPlay, int aArea = 0, List<float> aBar = null)
	{
		// Reused on its own by the time-out test to hunt again with the same Play after each
		// result.
		aPlay.Do("click StartButton\nclick SkipButton\nclick AreaButton[" + aArea + "]\nclick SkipButton\nclick DetailOkButton");
		// Loading is spread over frames, so the loop steps 0.05 s at a time until the panel goes,
		// sampling the slider before each step when aBar is given; it would not end if the panel
		// stayed.
		while(Play.Find("LoadingPanel") != null)
		{
			if(aBar != null) aBar.Add(Play.Find("LoadingSlider").GetComponent<UISlider>().sliderValue);
			aPlay.Do("wait 0.05");
		}
		return aPlay;
	}

	/// <summary>
	/// Adds 1000 cash and 1000 money first so that price never blocks a purchase, and expects every
	/// BuyItem to return 0. A repeated number buys that item again, as in Buy(0, 2, 2).
	/// </summary>
	static void Buy(params int[] aItems)
	{
		Info.Cash += 1000;
		Info.Money += 1000;
		foreach(int i in aItems) Assert.Equal(0, Info.BuyItem(Info.GetItem(i)));
	}

	// Turns the prey side-on and moves it so that its part's box sits on the camera's forward ray, aDis metres ahead.
	static AIController Put(GameObject aPrey, string aPart, float aDis = 20f)
	{
		Vector3 f = Cam.forward;
		// The vector (f.z, 0, -f.x) is the camera's forward turned a quarter in the horizontal
		// plane: forward (0,0,1) gives (1,0,0). The prey thus faces across the line of fire.
		aPrey.transform.rotation = Quaternion.LookRotation(new Vector3(f.z, 0f, -f.x));
		Transform p = aPrey.transform.FindChild(aPart);
		// Rotation is set first because TransformPoint depends on it. Adding the gap between the
		// aim point and the part box's world centre moves the whole root, so the children keep
		// their offsets.
		aPrey.transform.position += Cam.position + f * aDis - p.TransformPoint(p.GetComponent<BoxCollider>().center);
		return aPrey.GetComponent<AIController>();
	}

	[Fact]
	public void LoadingBuildsTheGroundThenStartsTheClockAndLessonFour()
	{
		List<float> tBar = new List<float>();
		Play tPlay = Enter(new Play(), 0, tBar);
		// The loading bar must start at 0, end at 1 and never go down between frames.
		Assert.Equal(0f, tBar[0]);
		Assert.Equal(1f, tBar.Last());
		for(int i = 1; i < tBar.Count; i++) Assert.True(tBar[i] >= tBar[i - 1]);
		Assert.Equal(LightType.Directional, Play.Find("SceneLight").GetComponent<Light>().type);
		// Each spawned dragon's name, with "(Clone)" turned into "Prefab" and "Prey/" put in
		// front, must be found in area 0's prefab list.
		Assert.All(Scene.m_Dragon, d => Assert.Contains("Prey/" + d.name.Replace("(Clone)", "Prefab"), HuntingScene.ResDragonPrefab[0]));
		Assert.NotNull(Play.Find("BasinTerrain(Clone)"));
		Assert.NotNull(Play.Find("TrainingOrnament(Clone)"));
		Assert.Equal(new Vector3(404.26f, 13.3f, 450f), Me.transform.position);
		// The training ground has one cluster point, two flee points and one spawn point; the
		// desert below has two cluster and three spawn points.
		Assert.Equal(1, Count("ClusterPoint"));
		Assert.Equal(2, Count("FleePoint"));
		Assert.Equal(1, Count("SpawnPoint"));
		tPlay.Do("wait 2");
		Assert.Equal(UITeaching.TeachingInfoEn[4][0].Substring(1), Play.Text("TeachInfoLab"));
		// A 2 s wait leaves 118.0s. This is the same count-down as the desert's 210 s less 1 s
		// giving 209.0s below.
		Assert.Equal("118.0s", Play.Text("TimeLab"));
		// One Next click per line of lesson 4 closes it and marks it seen.
		for(int i = 0; i < UITeaching.TeachingInfoEn[4].Length; i++) tPlay.Do("click NextButton");
		Assert.Null(Play.Find("TeachingPanel"));
		Assert.True(Info.m_IsTeaching[4]);

		// Desert, lesson 4 done, item 1: 180 s + 30 s, no lesson.
		tPlay = Hunt(() => { Info.Level = 3; Info.m_IsTeaching[4] = true; Buy(1); }, 1);
		tPlay.Do("wait 1");
		Assert.Null(Play.Find("TeachingPanel"));
		Assert.Equal("209.0s", Play.Text("TimeLab"));
		Assert.NotNull(Play.Find("DesertTerrain(Clone)"));
		Assert.Equal(2, Count("ClusterPoint"));
		Assert.Equal(3, Count("SpawnPoint"));
		Assert.Equal(new Vector3(1030.39f, 12f, 1845.81f), Me.transform.position);

		HashSet<int> tCounts = new HashSet<int>(); // 2 or 3 prey at load, over a few seeds
		for(int i = 0; i < 8; i++)
		{
			// Hunt runs the setup at once, so each pass uses the current i as its seed. Seeds 0 to
			// 7 must give prey counts of 2 and 3 and nothing else.
			Hunt(() => Random.seed = i);
			tCounts.Add(Scene.m_Dragon.Count);
		}
		Assert.Equal(new HashSet<int>{ 2, 3 }, tCounts);
	}

	[Fact]
	public void AimShowsTheScopeAndOnlyTheBoughtStableAndDistance()
	{
		// Each case is the width, the height and the expected side of the square scope. 1280 by
		// 720 gives 720 and 600 by 1000 gives 600, the smaller side each time.
		foreach(int[] s in new int[][]{ new int[]{ 1280, 720, 720 }, new int[]{ 600, 1000, 600 } })
		{
			Play tPlay = Hunt(null, 0, s[0], s[1]).Do("click AimButton");
			Assert.Equal(new Vector3(s[2], s[2], 0f), Play.Find("SnipeTexture").transform.localScale);
			// Without items 3 and 4 there is no stable button and no distance label, and the
			// crosshair is hidden while aiming.
			Assert.Null(Play.Find("StableButton"));
			Assert.Null(Play.Find("DistanceLab"));
			Assert.Null(Play.Find("CrossTexture"));
			tPlay.Do("click AimButton");
			Assert.Null(Play.Find("AimPanel"));
			Assert.NotNull(Play.Find("CrossTexture"));
		}

		// Items 3 and 4 bring the stable button and the distance label. After the first drag the
		// label reads "-- m"; after dragging back 60 with the button held it reads "30.0 m".
		Play tOwn = Hunt(() => Buy(3, 4)).Do("click AimButton\ndrag 0 30\nwait 0.1");
		Assert.Equal("-- m", Play.Text("DistanceLab"));
		tOwn.Do("press StableButton\ndrag 0 -60\nwait 0.1");
		Assert.True(Me.IsStable);
		Assert.Equal("30.0 m", Play.Text("DistanceLab"));
		tOwn.Do("wait 1");
		// After holding for about a second the stable gauge must be between 0.75 and 0.8 full.
		Assert.InRange(Play.Find("StableGauge").GetComponent<UIFilledSprite>().fillAmount, 0.75f, 0.8f);
		tOwn.Do("release StableButton");
		Assert.False(Me.IsStable);
		// Holding the button for 5 s does not keep the player stable, so stability runs out over
		// time.
		tOwn.Do("press StableButton\nwait 5");
		Assert.False(Me.IsStable);
	}

	[Fact]
	public void HitsDamageByPartAndSpecies()
	{
		Play tPlay = Hunt();
		// Each row holds a prey type, a part and the expected damage factor. The check is health
		// 1000 minus 100 times the factor, so Stegosaurus_Ad hit in the head must fall to 850.
		object[][] tShots = {
			new object[]{ PT.Beginning, "Head", 1.2f }, new object[]{ PT.Stegosaurus_Ad, "Head", 1.5f },
			new object[]{ PT.Triceratops, "Head", 1.05f }, new object[]{ PT.Stegosaurus, "Body", 0.65f },
			new object[]{ PT.Beginning, "Body", 0.6f }, new object[]{ PT.Special_Ad, "Leg", 0.4f },
			new object[]{ PT.Allosaurus, "Neck", 0.8f }, new object[]{ PT.Triceratops, "Vital", 2f },
			new object[]{ PT.Beginning, "Tail", 0.14f }, new object[]{ PT.Beginning, "Untagged", 0.1f } };
		GameObject tPrey = Scene.m_Dragon[0];
		foreach(object[] s in tShots)
		{
			// The Untagged case still aims at the tail but clears its tag, so the hit counts as
			// untagged at 0.1. Every other pass puts the tail tag back first.
			bool tNone = (string)s[1] == "Untagged";
			tPrey.transform.FindChild("Tail").gameObject.tag = tNone ? "Untagged" : "Tail";
			AIController tAI = Put(tPrey, tNone ? "Tail" : (string)s[1]);
			tAI.m_type = (PT)s[0];
			tAI.Health = 1000f;
			// The 0.3 s wait lets the shot land before health is read.
			tPlay.Do("click FireButton\nwait 0.3");
			Assert.Equal(1000f - 100f * (float)s[2], tAI.Health, 3);
		}
		// Every one of the ten hits raised the combo, so the combo equals the number of shots.
		Assert.Equal(tShots.Length, Me.ComboCount());
		Assert.True(tPrey.animation.IsPlaying("run")); // hit: flees
		// No bonus past combo 2 without item 5, and none for the body.
		AIController tLast = Put(tPrey, "Body");
		// Health 1 makes this shot a kill, and Income 100 shows as "+100" with the head sprite set
		// to "Null".
		tLast.Health = 1f;
		tLast.Income = 100;
		tPlay.Do("click FireButton");
		Assert.Equal("+100", Play.Text("Price"));
		Assert.Equal("Null", Play.Sprite("HeadShoot"));
	}

	[Fact]
	public void KillsPayHeadAndComboBonusesAndMissesEndTheCombo()
	{
		Play tPlay = Hunt(() => Buy(5));
		GameObject a = Scene.m_Dragon[0], b = Scene.m_Dragon[1];
		int tMoney = Info.Money;
		// Two body shots at 30 m on a prey with 1000 health build a combo of 2 without killing it.
		Put(a, "Body", 30f).Health = 1000f;
		tPlay.Do("click FireButton\nwait 0.3");
		Put(a, "Body", 30f);
		tPlay.Do("click FireButton\nwait 0.3");
		AIController tB = Put(b, "Head", 25f);
		tB.Health = 1f;
		tB.Income = 100;
		tPlay.Do("click FireButton\nwait 0.3");
		Assert.Equal("+120", Play.Text("Price")); // combo 2: head bonus only
		Assert.Equal("HeadShoot", Play.Sprite("HeadShoot"));
		Assert.Equal(AIController.GetIconName(tB.m_type), Play.Sprite("KillIcon"));
		AIController tA = Put(a, "Body", 20f);
		tA.Health = 1f;
		tA.Income = 100;
		tPlay.Do("click FireButton\nwait 1");
		Assert.Equal("+115", Play.Text("Price")); // combo 3 with item 5: + 3 x 5%
		Assert.Equal("Null", Play.Sprite("HeadShoot"));
		// The two kill payouts add up to 120 + 115 = 235, and the money label shows the same sum.
		Assert.Equal(tMoney + 235, Info.Money);
		Assert.Equal("" + (tMoney + 235), Play.Text("MoneyLab"));
		// Four hits in a row so far: two on a, the kill of b and the kill of a.
		Assert.Equal("4", Play.Text("ComboLab"));
		// The expected x is -640 + 225 × 1.2 = -370; the kill display below expects 640 - 230 ×
		// 1.2 = 364 and goes back to 640 after 1.5 s.
		Assert.Equal(-640f + 225f * 1.2f, Play.Find("ComboDis").transform.localPosition.x, 2);
		Assert.True(b.animation.IsPlaying("die"));
		Assert.Equal(640f - 230f * 1.2f, Play.Find("KillDis").transform.localPosition.x, 2);
		tPlay.Do("wait 1.5");
		Assert.Equal(640f, Play.Find("KillDis").transform.localPosition.x, 2);
		// Dragging 60 before firing makes a miss, which resets the combo and moves the combo
		// display back to -640; no bullet is left as a root object.
		tPlay.Do("drag 0 60\nclick FireButton\nwait 0.3");
		Assert.Equal(0, Me.ComboCount());
		Assert.Equal(-640f, Play.Find("ComboDis").transform.localPosition.x, 2);
		Assert.Equal(0, Count("Bullet(Clone)"));
		// A body hit on the third prey starts a new combo of 1.
		Put(Scene.m_Dragon[2], "Body").Health = 1000f;
		tPlay.Do("click FireButton\nwait 0.3");
		Assert.Equal(1, Me.ComboCount());
		// This miss also ends the combo, and its bullet is expected as a child of the terrain.
		tPlay.Do("drag 0 -90\nclick FireButton\nwait 1");
		Assert.Equal(0, Me.ComboCount());
		Assert.NotNull(Play.Find("BasinTerrain(Clone)/Bullet(Clone)"));
		// The hunting result lists the kills in order: b first, then a.
		Assert.Equal(new PT[]{ tB.m_type, tA.m_type }, Me.m_HuntingResult);
		tPlay.Do("wait 0.5");
		Assert.True(b == null); // gone 5 s after its death
		Assert.DoesNotContain(b, Scene.m_Dragon);
	}

	[Fact]
	public void BagMenuAndHelpInTheHunt()
	{
		// Lesson 4 is marked seen so that no lesson covers the hunt; the setup buys one item 0 and
		// two item 2.
		Play tPlay = Hunt(() => { Info.m_IsTeaching[4] = true; Buy(0, 2, 2); });
		// Two shots leave 28 rounds, against the 30 shown after using a clip. The Fire click
		// behind the open bag does not fire.
		tPlay.Do("click FireButton\nwait 0.3\nclick FireButton\nwait 0.3\nclick BagButton\nclick FireButton");
		Assert.Equal(28, Me.CurrentWeapon.Clips);
		Assert.Equal("x1", Play.Text("Row0/Price"));
		Assert.Equal("Clip", Play.Text("Row1/Name"));
		Assert.Equal("x2", Play.Text("Row1/Price"));
		float t = Clock;
		// Using row 0 (item 0) adds about 30 s to the clock. The list then packs up so that Clip
		// moves to row 0 and row 1 disappears.
		tPlay.Do("click Row0/Button");
		Assert.InRange(Clock - t, 29.8f, 30.1f);
		Assert.Equal(0, Info.GetItemCount(0));
		Assert.Equal("Clip", Play.Text("Row0/Name"));
		Assert.Null(Play.Find("Row1"));
		// Using a clip brings the count back to 30 and leaves one of the two bought clips; closing
		// the bag removes its panel.
		tPlay.Do("click Row0/Button\nclick CloseBagButton");
		Assert.Equal(30, Me.CurrentWeapon.Clips);
		Assert.Equal(1, Info.GetItemCount(2));
		Assert.Null(Play.Find("BagPanel"));

		// Escape pauses the hunt: the time scale is 0 and the clock label stops changing.
		tPlay.Do("key Escape\nwait 0.1");
		string tShown = Play.Text("TimeLab");
		tPlay.Do("wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(tShown, Play.Text("TimeLab"));
		t = Clock;
		// Going back from the menu restores a time scale of 1, and the clock then falls by about 1
		// s during the 1 s wait.
		tPlay.Do("click MenuBackButton\nwait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(t - Clock, 0.85f, 1.15f);

		// Help opened from the pause menu closes its panel and returns to the view it came from,
		// the scope when aiming and the crosshair otherwise.
		foreach(bool tAim in new bool[]{ false, true })
		{
			tPlay.Do((tAim ? "click AimButton\n" : "") + "click MenuButton\nclick MenuHelpButton");
			Assert.Null(Play.Find("MenuPanel"));
			Assert.Equal(UITeaching.TeachingInfoEn[0][0].Substring(1), Play.Text("TeachInfoLab"));
			for(int i = 0; i < UITeaching.TeachingInfoEn[0].Length; i++) tPlay.Do("click NextButton");
			Assert.Null(Play.Find("TeachingPanel"));
			Assert.Equal(tAim, Play.Find("AimPanel") != null);
			Assert.Equal(!tAim, Play.Find("CrossTexture") != null);
		}

		// Exit from the pause menu goes to the map (level 2) with the time scale back at 1. The
		// reload below shows that the item uses were saved.
		tPlay.Do("click MenuButton\nclick MenuExitButton");
		Assert.Equal(2, tPlay.Game.Level);
		Assert.Equal(1f, Time.timeScale);
		PlayerPrefs.FilePath = PlayerPrefs.FilePath; // read the file again
		PlayerInfo.Reset();
		Assert.Equal(0, Info.GetItemCount(0));
		Assert.Equal(1, Info.GetItemCount(2));
	}

	[Fact]
	public void TimeOutRatesListsAndSavesWhilePreySpawnUpToFive()
	{
		// Skip closes lesson 4 on the first hunt; later entries show no lesson because it was
		// marked seen.
		Play tPlay = Hunt().Do("click SkipButton");
		// The kill counts 0, 4, 5 and 10 must give the result sprites Bad, Bad, Good and Prefact,
		// spelled as in the sprite names.
		string[] tRates = { "Bad", "Bad", "Good", "Prefact" };
		int[] tKills = { 0, 4, 5, 10 };
		List<float> tGaps = new List<float>();
		for(int k = 0; k < 4; k++)
		{
			if(k > 0)
			{
				Enter(tPlay);
				Assert.Null(Play.Find("TeachingPanel"));
				// Adds kills-2 Beginning prey and then two Allosaurus_Ad to the result before the
				// time runs out.
				Me.m_HuntingResult.AddRange(Enumerable.Repeat(PT.Beginning, tKills[k] - 2));
				Me.m_HuntingResult.AddRange(new PT[]{ PT.Allosaurus_Ad, PT.Allosaurus_Ad });
			}
			tPlay.Do("click AimButton");
			HuntingScene tScene = Scene;
			int n = tScene.m_Dragon.Count;
			float tLast = -1f;
			// Steps 0.05 s frames until the result panel shows, with t counting the elapsed test
			// time.
			for(float t = 0f; Play.Find("ResultPanel") == null; t += 0.05f)
			{
				float s = tScene.SceneTime;
				// The clock is green above 30 s, yellow above 10 s and red from 10 s down.
				Assert.Equal(s > 30f ? Color.green : s > 10f ? Color.yellow : Color.red, Play.Find("TimeLab").GetComponent<UILabel>().color);
				tPlay.Do("wait 0.05");
				// A gap is recorded only between two spawns, so the first spawn after entry sets
				// tLast without adding a gap.
				if(tScene.m_Dragon.Count > n && tLast >= 0f) tGaps.Add(t - tLast);
				if(tScene.m_Dragon.Count > n) tLast = t;
				n = tScene.m_Dragon.Count;
				Assert.True(n <= 5);
				if(n == 5 && t < 60f) Object.Destroy(tScene.m_Dragon[0]); // dies away: spawning goes on
			}
			Assert.Equal(5, n);
			// Aiming is dropped when the result shows.
			Assert.False(Me.isAim());
			Assert.Equal("HuntingResult" + tRates[k], Play.Sprite("Result"));
			if(k == 0)
			{
				Assert.Null(Play.Find("ResultList/Row0"));
			}
			else
			{
				// Result rows group kills by icon, so Allosaurus_Ad shows as IconAllosaurus.
				Assert.Equal("IconBeginning", Play.Sprite("ResultList/Row0/Icon"));
				Assert.Equal("x" + (tKills[k] - 2), Play.Text("ResultList/Row0/Count"));
				Assert.Equal("IconAllosaurus", Play.Sprite("ResultList/Row1/Icon"));
				Assert.Equal("x2", Play.Text("ResultList/Row1/Count"));
			}
			tPlay.Do("click ResultOkButton");
			Assert.Equal(2, tPlay.Game.Level);
			PlayerPrefs.FilePath = PlayerPrefs.FilePath; // read the file again
			PlayerInfo.Reset();
			Assert.True(Info.m_IsTeaching[4]);
		}
		// Every spawn gap must lie between about 9 and 11 s, and both ends must be reached: at
		// least one gap under 9.1 s and one over 10.9 s.
		Assert.True(tGaps.All(g => g > 8.95f && g < 11.1f));
		Assert.True(tGaps.Min() < 9.1f && tGaps.Max() > 10.9f);
	}

	[Fact]
	public void RandomDragonSlicesAndPreyAnimationLayers()
	{
		string[] tRes = { "a", "b", "c" };
		for(int i = 0; i < 50; i++)
		{
			// Only an entry with a non-zero weight is picked; with equal weights any resource may
			// come back.
			Assert.Equal("b", HuntingScene.RandomDragon(tRes, new float[]{ 0f, 1f, 0f }));
			Assert.Equal("c", HuntingScene.RandomDragon(tRes, new float[]{ 0f, 0f, 1f }));
			Assert.Contains(HuntingScene.RandomDragon(tRes, new float[]{ 1f, 1f, 1f }), tRes);
		}
		// A weight list shorter than the resource list must give an empty string.
		Assert.Equal("", HuntingScene.RandomDragon(tRes, new float[]{ 1f, 1f }));

		Hunt().Do("wait 0.1");
		Animation a = Scene.m_Dragon.Last().animation;
		Assert.True(a.IsPlaying("walk"));
		Assert.True(Scene.m_Dragon[0].animation.IsPlaying("idle"));
		string[] tNames = { "die", "hit", "fight", "idle", "walk", "run" };
		// Layers are expected as die 4, hit 3, fight 2, and 1 for idle, walk and run, from Max(1,
		// 4 - i).
		for(int i = 0; i < 6; i++) Assert.Equal(System.Math.Max(1, 4 - i), a[tNames[i]].layer);
		Assert.Equal(WrapMode.ClampForever, a["die"].wrapMode);
		Assert.Equal(WrapMode.Once, a["hit"].wrapMode);
		Assert.Equal(WrapMode.Once, a["fight"].wrapMode);
		// Playing die through AIAnimations also sets the component's wrap mode to ClampForever.
		a.GetComponent<AIAnimations>().PlayAnimation(AIController.AnimateState.die);
		Assert.True(a.IsPlaying("die"));
		Assert.Equal(WrapMode.ClampForever, a.wrapMode);
	}
}
