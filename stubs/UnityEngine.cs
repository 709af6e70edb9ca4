// Stand-in for the Unity engine: game objects, components, coroutines and a step of the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Tests only for null, whereas Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object exists) => exists != null;

		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = new GameObject();
			// Copies every field shallowly, private ones included, whereas Unity copies only
			// serialized fields.
			original.components.ForEach(component => copy.Add((Component)component.MemberwiseClone()));
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			Engine.live.Add(component);
			Engine.Send(component, "Awake");
			return component;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObject;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
	}

	public sealed class WaitUntil
	{
		internal readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
	}

	public static class Engine
	{
		internal static readonly List<Component> live = new List<Component>();
		static readonly List<IEnumerator> waiting = new List<IEnumerator>();

		internal static void Run(IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add(routine);
		}

		internal static void Send(Component component, string message) =>
			component.GetType().GetMethod(message, ~BindingFlags.Default)?.Invoke(component, null);

		// One frame: resumes each coroutine whose wait is over, then sends LateUpdate.
		public static void Frame()
		{
			foreach (IEnumerator routine in waiting.ToArray())
				if (!(routine.Current is WaitUntil wait) || wait.predicate())
				{
					waiting.Remove(routine);
					Run(routine);
				}
			// Only LateUpdate is sent here; Unity also calls Update and other messages each frame.
			live.ToList().ForEach(component => Send(component, "LateUpdate"));
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);

		public static float Ceil(float f) => (float)Math.Ceiling(f);
	}
}
