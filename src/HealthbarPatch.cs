/*
 * After each unit UI's LateUpdate, reads the unit's private data handler by reflection and writes
 * its health as text into a TextMeshPro component on the same object, formatted by the display
 * type chosen in the mod settings.
 */
using System.Reflection;
using HarmonyLib;
using Landfall.TABC;
using TMPro;
using UnityEngine;

namespace BetterHealthbars
{
	[HarmonyPatch(typeof(TABCUnitUI), "LateUpdate")]
	internal class HealthbarPatch
	{
		private static void Postfix(TABCUnitUI __instance)
		{
			DataHandler dataHandler = __instance
				?.GetType()
				?.GetField("m_dataHandler", ~BindingFlags.Default)
				?.GetValue(__instance) as DataHandler;

			if (dataHandler != null)
			{
				string text = "";

				// Rounds up and clamps at zero, so 12.3 shows as 13 and -5 as 0.
				float currentHealth = Mathf.Max(0, Mathf.Ceil(dataHandler.health));
				float maxHealth = Mathf.Ceil(dataHandler.maxHealth);

				switch (Main.CurrentType)
				{
					case Main.HealthType.Health:
						text = $"{currentHealth}";
						break;

					case Main.HealthType.Fraction:
						text = $"{currentHealth} / {maxHealth}";
						break;

					case Main.HealthType.Percentage:
						// For example, 13 of 50 gives 26 %.
						text = $"{Mathf.Ceil((currentHealth / maxHealth) * 100)} %";
						break;
				}

				TextMeshPro textMesh = __instance.GetComponent<TextMeshPro>();
				textMesh.text = text;
				// Shrinks 15 points per character with a floor of 100, so "13 / 50" (7 characters)
				// gets 295; the None type leaves the text empty and the size at 400.
				textMesh.fontSize = Mathf.Max(100, 400 - (text.Length * 15));
			}
		}
	}
}
