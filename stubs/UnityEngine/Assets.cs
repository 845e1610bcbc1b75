// Stand-in for Unity's lights, sounds, animations, materials, textures, renderers and PlayerPrefs. Nothing is drawn or
// heard: each keeps the state the game sets and reads. PlayerPrefs keeps its values in a plain file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum LightType
	{
		Spot,
		Directional,
		Point,
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// playOnAwake is only stored here: nothing plays on wake, whereas Unity starts the clip
		/// then.
		/// </summary>
		public bool loop, playOnAwake = true;
		public float minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, even for a non-looping clip; in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Plays nothing and leaves isPlaying unchanged, where Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public int layer;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		// Plays the clip alone in its layer.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				return false;
			foreach (AnimationState o in m_States)
				if (o.layer == s.layer && o != s)
					Stop(o.name);
			s.enabled = true;
			return true;
		}

		/// <summary>
		/// Switches at once with no fade, unlike Unity, which blends the clip in over time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.enabled = false;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
				Stop(s.name);
		}

		internal override void OnCloned()
		{
			base.OnCloned();
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState s in m_States)
				states.Add((AnimationState)s.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(s, null));
			m_States = states;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// width and height are ignored; Unity makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public static class PlayerPrefs
	{
		static string s_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Hunting", "PlayerPrefs.txt");
		static Dictionary<string, string> s_Values;

		// driver: the file that keeps the values.
		public static string FilePath
		{
			get { return s_Path; }
			set
			{
				s_Path = value;
				s_Values = null;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					if (File.Exists(s_Path))
						foreach (string line in File.ReadAllLines(s_Path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return s_Values;
			}
		}

		static string Get(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value.Replace('\n', ' '); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_Path)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(s_Path, lines);
		}
	}
}
