// Stand-in for the game's own classes that the mod uses: its services, settings and unit healthbars.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Landfall.TABC
{
	public static class ServiceLocator
	{
		internal static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		public static T GetService<T>() where T : class =>
			services.TryGetValue(typeof(T), out object service) ? (T)service : null;
	}

	public class GlobalSettingsHandler : MonoBehaviour
	{
		private SettingsInstance[] m_gameplaySettings = new SettingsInstance[0];

		public SettingsInstance[] GameplaySettings => m_gameplaySettings;

		private void Awake() => ServiceLocator.services[GetType()] = this;
	}

	public class SettingsInstance
	{
		public enum SettingsType { ListOption }

		public SettingsType settingsType;
		public string[] options;
		public string m_settingsKey;
		// The settings menu calls it with the index picked.
		public Action<int> OnValueChanged;
	}

	public class UnitHealthbars : MonoBehaviour
	{
		private GameObject healthBar;

		private void Awake()
		{
			healthBar = new GameObject();
			healthBar.AddComponent<TABCUnitUI>();
			ServiceLocator.services[GetType()] = this;
		}

		public TABCUnitUI AddHealthbar(DataHandler unit)
		{
			TABCUnitUI ui = Instantiate(healthBar).GetComponent<TABCUnitUI>();
			ui.m_dataHandler = unit;
			return ui;
		}
	}

	public class TABCUnitUI : MonoBehaviour
	{
		internal DataHandler m_dataHandler;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LateUpdate() { }
	}

	public class DataHandler
	{
		public float health, maxHealth;
	}
}
