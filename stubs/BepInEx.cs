// Stand-in for the BepInEx mod loader: the plugin attribute, base class and console log.
using System;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	public sealed class BepInPlugin : Attribute
	{
		/// <summary>
		/// Keeps only the name, whereas the BepInEx attribute also exposes the GUID and version.
		/// </summary>
		public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;

		public string Name { get; }
	}

	public class BaseUnityPlugin : MonoBehaviour
	{
		protected ManualLogSource Logger { get; }

		protected BaseUnityPlugin() => Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
	}
}

namespace BepInEx.Logging
{
	public sealed class ManualLogSource
	{
		readonly string name;

		public ManualLogSource(string name) => this.name = name;

		public void LogInfo(object data) => Console.WriteLine($"[Info:{name}] {data}");

		public void LogError(object data) => Console.WriteLine($"[Error:{name}] {data}");
	}
}
