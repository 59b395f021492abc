// The scene file's stand-in: makes the named objects a scene holds and fills the inspector references
// that are still empty, the way a scene would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class SceneKit
{
	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		var g = new GameObject(name);
		if (parent != null) { g.transform.parent = parent; g.transform.localPosition = Vector3.zero; g.transform.localRotation = Quaternion.identity; }
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}
	public static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}
	public static GameObject Hidden(this GameObject g) { g.SetActive(false); return g; }

	// A button the tap handlers switch on: a sprite with a collider, on the tag and layer the raycast asks for.
	public static GameObject Button(string name, Transform parent, string tag = "2DButton", int layer = 10)
	{
		var g = Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider));
		g.tag = tag; g.layer = layer;
		return g;
	}
	public static TextMesh Text(string name, Transform parent, string text = "")
	{
		var t = Add<TextMesh>(name, parent);
		t.text = text;
		return t;
	}
	public static T[] Row<T>(string prefix, Transform parent, int count, Func<string, Transform, T> make, int from = 0)
	{
		return Enumerable.Range(from, count).Select(i => make(prefix + i.ToString("00"), parent)).ToArray();
	}
	public static Transform Item(string name, Transform parent) { return Obj(name, parent).transform; }

	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// Every script of the scene, each once, root by root.
	public static List<MonoBehaviour> Scripts()
	{
		return Engine.Objects.Where(g => g.transform.parent == null).SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).ToList();
	}

	static bool Inspected(FieldInfo f)
	{
		return !f.IsStatic && !f.IsInitOnly && f.GetCustomAttribute<HideInInspector>() == null && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
	}

	/// <summary>
	/// Every empty inspector reference of the scene's scripts: a project component gets the scene's
	/// component of that type; an engine type gets a new child named after the field, carrying that
	/// component and the built-in ones the code fetches from it. Fields named in leaveEmpty stay as they are.
	/// </summary>
	public static void Wire(params string[] leaveEmpty)
	{
		var scripts = Scripts();
		foreach (MonoBehaviour s in scripts)
			foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Inspected))
			{
				if (f.GetValue(s) is UnityEngine.Object o && o || leaveEmpty.Contains(f.Name)) continue;
				Type t = f.FieldType;
				if (!typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
				if (t.Assembly != typeof(GameObject).Assembly)
				{
					f.SetValue(s, scripts.FirstOrDefault(t.IsInstanceOfType));
					continue;
				}
				if (!typeof(Component).IsAssignableFrom(t)) { f.SetValue(s, Activator.CreateInstance(t)); continue; }
				GameObject g = Obj(f.Name, s.transform);
				if (t == typeof(Transform) || t == typeof(SpriteRenderer)) { g.AddComponent<SpriteRenderer>(); g.AddComponent<BoxCollider>(); }
				f.SetValue(s, t == typeof(Transform) ? g.transform : g.GetComponent(t.Name) ?? g.AddComponent(t));
			}
	}
}
