/*
 * BepInEx plugin that applies every Harmony patch in the assembly and starts two coroutines, each
 * waiting for a game service. One adds a centred TextMeshPro to the health bar object held by the
 * health bar service. The other appends a list option to the gameplay settings, whose changes set
 * CurrentType, which the health bar patch reads on every LateUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using HarmonyLib;
using Landfall.TABC;
using TMPro;
using UnityEngine;

namespace BetterHealthbars
{
	[BepInPlugin(Main.modGUID, Main.modName, Main.modVersion)]
	public sealed class Main : BaseUnityPlugin
	{
		public const string modGUID = "me.modder.betterHealthbars";
		public const string modName = "BetterHealthbars";
		public const string modVersion = "0.0.1";

		public static string modPrefix => $"[{modName}]";

		public readonly Harmony harmony = new Harmony(modGUID);

		/// <summary>
		/// Member order must match the settings options array, because the selected option index is
		/// cast straight to this enum.
		/// </summary>
		public enum HealthType
		{
			Health,
			Fraction,
			Percentage,
			None
		}

		/// <summary>
		/// Stays at Health, the first member, until the setting reports a value.
		/// </summary>
		public static HealthType CurrentType { get; private set; }

		private void Awake()
		{
			this.harmony.PatchAll();

			StartCoroutine(this.GenerateSettings());
			StartCoroutine(this.EditHealthbar());
		}

		private IEnumerator EditHealthbar()
		{
			UnitHealthbars service = null;

			Logger.LogInfo("Waiting for healthbars service...");
			// Re-checked every frame; the lambda both stores the service and lets the wait end
			// once it is found.
			yield return new WaitUntil(() =>
				service = ServiceLocator.GetService<UnitHealthbars>()
			);

			// ~BindingFlags.Default sets every flag, so the lookup also reaches private instance
			// fields.
			GameObject healthBar = service
				.GetType()
				?.GetField("healthBar", ~BindingFlags.Default)
				?.GetValue(service) as GameObject;

			if (!healthBar)
			{
				Logger.LogError("Couldn't find healthBar object!");
				yield break;
			}

			TextMeshPro text = healthBar.AddComponent<TextMeshPro>();
			text.fontSize = 400;
			text.alignment = TextAlignmentOptions.Center;

			Logger.LogInfo("Successfully edited healthBar!");
		}

		private IEnumerator GenerateSettings()
		{
			GlobalSettingsHandler service = null;

			Logger.LogInfo("Waiting for settings service...");
			yield return new WaitUntil(() =>
				service = ServiceLocator.GetService<GlobalSettingsHandler>()
			);

			// Get existing settings
			List<SettingsInstance> list = service
				.GameplaySettings
				.ToList();

			// Create new settings
			SettingsInstance myCoolSettings = new SettingsInstance()
			{
				settingsType = SettingsInstance.SettingsType.ListOption,
				options = new[] { "Health", "Fraction", "Percentage", "None" },
				m_settingsKey = "Healthbar Display Type"
			};
			// val is the chosen option index, so 2 selects Percentage.
			myCoolSettings.OnValueChanged += val => CurrentType = (HealthType)val;

			// Add newly created settings
			list.Add(myCoolSettings);

			// Modify original settings to include new settings
			service
				.GetType()
				.GetField("m_gameplaySettings", ~BindingFlags.Default)
				.SetValue(service, list.ToArray());

			// The private array is replaced with the extended copy, so the new option appears
			// alongside the existing gameplay settings.
			Logger.LogInfo("Successfully injected custom settings!");
		}
	}
}
