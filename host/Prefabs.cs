// The assets Resources.Load finds (what the project's Resources folder would hold): terrains, prey, the player and weapon art.
using System;
using UnityEngine;

public static class Prefabs
{
	/// <summary>
	/// Both tables are indexed by species, which is the PreyType value divided by two: Beginning 0,
	/// Allosaurus 1, Stegosaurus 2, Triceratops 3, Special 4.
	/// </summary>
	static readonly float[] m_Health = { 100f, 200f, 300f, 400f, 500f };
	static readonly int[] m_Income = { 50, 120, 150, 200, 300 };

	// Built as a level would be, so that nothing wakes; Register then takes each tree out, and the empty level wakes nothing.
	public static void Register()
	{
		Engine.BeginBuild();
		foreach(string tName in new string[]{ "Basin", "Desert", "Jungle" })
		{
			GameObject tTerrain = new GameObject(tName + "Terrain");
			// The centre (1024, -1, 1024) and size (2048, 2, 2048) make a slab whose top face is
			// at y 0. It spans x and z from 0 to 2048.
			Box(tTerrain, new Vector3(1024f, -1f, 1024f), new Vector3(2048f, 2f, 2048f));
			Resources.Register("World/" + tName + "Terrain", tTerrain);
		}
		foreach(string tName in new string[]{ "Training", "Desert", "Basin", "Jungle" })
		{
			GameObject tOrnament = new GameObject(tName + "Ornament");
			// The rock sits at (50, 2, 50) with a 4-unit box, so it spans y 0 to 4 and rests on
			// the terrain top.
			Box(Part("Rock", tOrnament, "Untagged", new Vector3(50f, 2f, 50f)), Vector3.zero, new Vector3(4f, 4f, 4f));
			Resources.Register("World/" + tName + "Ornament", tOrnament);
		}
		foreach(string[] tRow in HuntingScene.ResDragonPrefab)
		{
			foreach(string tPath in tRow)
			{
				// A path is registered only once, so a path listed more than once in
				// ResDragonPrefab gets a single prey.
				if(Resources.Load(tPath) == null)
				{
					// This keeps the path minus its first five and last six characters. The rest
					// must be a species name, optionally followed by 2 or 3, or Enum.Parse in Prey
					// throws.
					Resources.Register(tPath, Prey(tPath.Substring(5, tPath.Length - 11)));
				}
			}
		}

		// The bullet is made a prefab but not registered. It reaches the game only as the
		// shooter's BulletPrefab.
		GameObject tBullet = new GameObject("Bullet");
		vp_Bullet tComp = tBullet.AddComponent<vp_Bullet>();
		tBullet.AddComponent<Renderer>();
		tComp.m_BloodDecal = new Material();
		tComp.m_BloodDecal.name = "BloodDecal";
		tComp.m_ImpactSounds.Add(Parts.Clip("Impact"));
		Engine.MakePrefab(tBullet);

		GameObject tPlayer = new GameObject("FPSPlayer");
		tPlayer.AddComponent<Player>();
		// The camera and shooter sit 1.7 units above the player's origin, and each bullet spawns
		// at the shooter's position and rotation.
		GameObject tCamera = Part("FPSCamera", tPlayer, "Untagged", new Vector3(0f, 1.7f, 0f));
		tCamera.AddComponent<PlayerCamera>();
		tCamera.AddComponent<PlayerShooter>().BulletPrefab = tBullet;
		Resources.Register("FPSPlayer", tPlayer);
		Engine.EndBuild();

		// The textures are plain assets, not scene objects, so they are registered after EndBuild.
		foreach(string tName in new string[]{ "M16A4", "SVD", "M24", "AWM" })
		{
			foreach(string tKind in new string[]{ "Crosshair", "Snipe", "SnipeBg" })
			{
				Texture2D tTexture = new Texture2D(1, 1);
				tTexture.name = tName + tKind;
				// The path is Weapon/ plus the weapon name plus the kind, which is exactly what
				// PlayerInfo.AddWeapon loads for each weapon it adds.
				Resources.Register("Weapon/" + tName + tKind, tTexture);
			}
		}
	}

	// "Beginning" is the young Beginning, "Beginning2" and "Beginning3" its adult.
	static GameObject Prey(string aName)
	{
		// TrimEnd strips every trailing 2 or 3, so a changed name marks an adult. It also parses
		// as the enum name with _Ad appended.
		string tSpecies = aName.TrimEnd('2', '3');
		bool tAdult = tSpecies != aName;
		GameObject tPrey = new GameObject(aName);
		AIController tAI = tPrey.AddComponent<AIController>();
		tAI.m_type = (AIController.PreyType)Enum.Parse(typeof(AIController.PreyType), tSpecies + (tAdult ? "_Ad" : ""));
		// For example, Stegosaurus_Ad is enum value 5, and 5 / 2 gives 2. Health is then 300 × 1.5
		// = 450, and Income is (int)(150 × 1.5) = 225.
		int tSpeciesIndex = (int)tAI.m_type / 2;
		tAI.Health = m_Health[tSpeciesIndex] * (tAdult ? 1.5f : 1f);
		tAI.Income = (int)(m_Income[tSpeciesIndex] * (tAdult ? 1.5f : 1f));
		tAI.WalkSpeed = 2f;
		tAI.RunSpeed = 8f;
		tAI.WanderRange = 20f;

		AIAnimations tAnims = tPrey.AddComponent<AIAnimations>();
		Animation tAnimation = tPrey.AddComponent<Animation>();
		AnimationClip[] tClips = new AnimationClip[6];
		string[] tNames = { "idle", "walk", "run", "fight", "hit", "die" };
		for(int i = 0; i < tClips.Length; i++)
		{
			tClips[i] = new AnimationClip();
			tClips[i].name = tNames[i];
			tAnimation.AddClip(tClips[i], tNames[i]);
		}
		tAnims.idleAnimationClip = tClips[0];
		tAnims.walkAnimationClip = tClips[1];
		tAnims.runAnimationClip = tClips[2];
		tAnims.fightAnimationClip = tClips[3];
		tAnims.hitAnimationClip = tClips[4];
		tAnims.dieAnimationClip = tClips[5];
		// The Rigidbody is kinematic because AIController moves the transform directly, so physics
		// forces must not act on it.
		tPrey.AddComponent<Rigidbody>().isKinematic = true;

		// Each part's tag names the body region. ApplyDamage copies the hit collider's tag into
		// AIEventArgs.
		Box(Part("Head", tPrey, "Head", new Vector3(0f, 3f, 2.5f)), Vector3.zero, Vector3.one);
		Box(Part("Neck", tPrey, "Neck", new Vector3(0f, 2.8f, 1.8f)), Vector3.zero, Vector3.one * 0.6f);
		Box(Part("Body", tPrey, "Body", new Vector3(0f, 2f, 0f)), Vector3.zero, new Vector3(2f, 2f, 3.2f));
		Box(Part("Vital", tPrey, "Vital", new Vector3(0f, 2f, 1.7f)), Vector3.zero, new Vector3(0.8f, 0.8f, 0.2f));
		Box(Part("Leg", tPrey, "Leg", new Vector3(0f, 0.5f, 0f)), Vector3.zero, new Vector3(1.6f, 1f, 2f));
		Box(Part("Tail", tPrey, "Tail", new Vector3(0f, 2f, -2.6f)), Vector3.zero, new Vector3(0.6f, 0.6f, 2f));
		// Only Allosaurus gets an Arm part.
		if(tSpecies == "Allosaurus")
		{
			Box(Part("Arm", tPrey, "Arm", new Vector3(0f, 1.6f, 1.6f)), Vector3.zero, new Vector3(1.6f, 0.4f, 0.2f));
		}
		if(tAdult)
		{
			// Adults get 1.5 times the scale, which also scales every part collider with them.
			tPrey.transform.localScale = Vector3.one * 1.5f;
		}
		return tPrey;
	}

	/// <summary>
	/// Creates a child named aName under aParent with the given tag and local position. The tag
	/// must already exist in the project.
	/// </summary>
	static GameObject Part(string aName, GameObject aParent, string aTag, Vector3 aPosition)
	{
		GameObject tPart = Parts.Node(aName, aParent);
		tPart.tag = aTag;
		tPart.transform.localPosition = aPosition;
		return tPart;
	}

	/// <summary>
	/// Gives aObj a box collider with the given local centre and size.
	/// </summary>
	static void Box(GameObject aObj, Vector3 aCenter, Vector3 aSize)
	{
		BoxCollider tBox = aObj.AddComponent<BoxCollider>();
		tBox.center = aCenter;
		tBox.size = aSize;
	}
}
