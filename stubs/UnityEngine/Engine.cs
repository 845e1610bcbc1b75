// Stand-in for the Unity engine's player loop. Not Unity API: these driver members let host/ and the tests build a
// level, wake it, run frames and read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public IEnumerator m_Body;
			public int m_ResumeFrame;
		}

		public static float FrameTime = 0.05f;
		internal static List<GameObject> s_Objects = new List<GameObject>();
		static bool s_Building;
		static List<Object> s_Pending = new List<Object>();
		static List<KeyValuePair<Object, float>> s_Timed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject g in s_Objects.ToArray())
					if (g.transform.m_Parent == null && !g.m_Destroyed)
						yield return g;
			}
		}

		public static void BeginBuild() { s_Building = true; }

		public static void EndBuild()
		{
			s_Building = false;
			foreach (GameObject g in Roots)
				Refresh(g);
		}

		public static void ClearLevel()
		{
			foreach (GameObject g in s_Objects)
				foreach (Component c in g.m_Components)
					c.m_Destroyed = g.m_Destroyed = true;
			s_Objects.Clear();
			s_Pending.Clear();
			s_Timed.Clear();
		}

		public static void MakePrefab(GameObject root)
		{
			foreach (GameObject g in Tree(root))
			{
				g.m_IsAsset = true;
				s_Objects.Remove(g);
			}
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.m_Children)
					list.Add(c.gameObject);
			return list;
		}

		// Wakes what has become active (Awake once, then OnEnable) and sends OnDisable to what has stopped.
		internal static void Refresh(GameObject root)
		{
			if (s_Building || root == null || root.m_IsAsset)
				return;
			foreach (GameObject g in Tree(root))
			{
				bool act = g.activeInHierarchy;
				foreach (Component c in g.m_Components.ToArray())
				{
					Behaviour b = c as MonoBehaviour;
					if (b == null || b.m_Destroyed)
						continue;
					if (act && !b.m_Awoken)
					{
						b.m_Awoken = true;
						Call(b, "Awake", null);
					}
					bool live = act && b.enabled && !b.m_Destroyed;
					if (live != b.m_Live)
					{
						b.m_Live = live;
						Call(b, live ? "OnEnable" : "OnDisable", null);
					}
				}
			}
		}

		internal static void Call(Component c, string method, object arg)
		{
			string key = c.GetType().FullName + "." + method;
			MethodInfo m;
			if (!s_Methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters().Length <= 1)
						{
							m = mi;
							break;
						}
				s_Methods[key] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception is logged and the frame goes on.
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Step(MonoBehaviour owner, Routine r)
		{
			// The yielded value is ignored, so a routine always resumes on the next frame, even
			// after yielding a WaitForSeconds, which Unity would honour.
			if (r.m_Body.MoveNext())
				r.m_ResumeFrame = Time.frameCount + 1;
			else
				owner.m_Routines.Remove(r);
		}

		public static void RunFrame()
		{
			Time.frameCount++;
			// Every frame lasts exactly FrameTime times timeScale (0.05 s at scale 1), unlike
			// Unity, where deltaTime follows real elapsed time.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in s_Objects.ToArray())
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_Live)
						live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in live)
				if (b.m_Live && !b.m_Started && !b.m_Destroyed)
				{
					b.m_Started = true;
					Call(b, "Start", null);
				}
			// Only Start, Update and coroutines run each frame; LateUpdate, FixedUpdate and OnGUI
			// are never sent here, unlike in Unity.
			foreach (MonoBehaviour b in live)
				if (b.m_Live && b.m_Started && !b.m_Destroyed && !b.m_PendingDestroy && !b.gameObject.m_PendingDestroy)
					Call(b, "Update", null);
			foreach (MonoBehaviour b in live)
				foreach (Routine r in b.m_Routines.ToArray())
					if (!b.m_Destroyed && r.m_ResumeFrame <= Time.frameCount && b.m_Routines.Contains(r))
						Step(b, r);
			foreach (GameObject g in s_Objects.ToArray())
			{
				// Movement is only velocity times deltaTime, once per frame, with no gravity, drag
				// or collisions, unlike Unity's physics.
				Rigidbody rb = g.m_Destroyed ? null : g.GetComponent<Rigidbody>();
				if (rb != null && !rb.isKinematic)
					g.transform.position += rb.velocity * Time.deltaTime;
			}
			for (int i = s_Timed.Count - 1; i >= 0; i--)
			{
				float left = s_Timed[i].Value - Time.deltaTime;
				if (left <= 0f)
				{
					s_Pending.Add(s_Timed[i].Key);
					s_Timed.RemoveAt(i);
				}
				else
					s_Timed[i] = new KeyValuePair<Object, float>(s_Timed[i].Key, left);
			}
			foreach (Object o in s_Pending.ToArray())
				DestroyNow(o);
			s_Pending.Clear();
			Input.Clear();
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			if (t > 0f)
				s_Timed.Add(new KeyValuePair<Object, float>(obj, t));
			else
			{
				obj.m_PendingDestroy = true;
				s_Pending.Add(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Behaviour && ((Behaviour)c).m_Live)
					Call(c, "OnDisable", null);
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				return;
			}
			if (go.transform.m_Parent != null)
				go.transform.m_Parent.m_Children.Remove(go.transform);
			foreach (GameObject g in Tree(go))
			{
				foreach (Component c in g.m_Components)
				{
					if (c is Behaviour && ((Behaviour)c).m_Live)
						Call(c, "OnDisable", null);
					c.m_Destroyed = true;
				}
				g.m_Destroyed = true;
				s_Objects.Remove(g);
			}
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component && !(o is Transform))
					Remap((Component)o, map);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			Refresh(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.m_ActiveSelf = source.m_ActiveSelf;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.m_Components)
				if (!(c is Transform) && !c.m_Destroyed)
				{
					Component n = (Component)c.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
					n.m_GameObject = g;
					n.m_PendingDestroy = false;
					n.OnCloned();
					g.m_Components.Add(n);
					map[c] = n;
				}
			foreach (Transform t in source.transform.m_Children)
			{
				GameObject child = Clone(t.gameObject, map);
				child.transform.m_Parent = g.transform;
				g.transform.m_Children.Add(child.transform);
			}
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object)
						f.SetValue(c, Map((Object)v, map));
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) is Object)
								a.SetValue(Map((Object)a.GetValue(i), map), i);
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v)
							l.Add(e is Object ? Map((Object)e, map) : e);
						f.SetValue(c, l);
					}
				}
		}

		static Object Map(Object o, Dictionary<Object, Object> map)
		{
			Object n;
			return (object)o != null && map.TryGetValue(o, out n) ? n : o;
		}
	}
}
