// The start: plays the game and the mod loader (see the README).
using System;
using System.Linq;
using BetterHealthbars;
using Landfall.TABC;
using TMPro;
using UnityEngine;

new GameObject().AddComponent<GlobalSettingsHandler>();
UnitHealthbars healthbars = new GameObject().AddComponent<UnitHealthbars>();
// The game's services exist before the mod loads here, which is the reverse of the order the tests
// use.
new GameObject().AddComponent<Main>();
Engine.Frame();

// The first argument is the option index, applied as if it had been picked in the settings menu.
ServiceLocator.GetService<GlobalSettingsHandler>().GameplaySettings
	.First(setting => setting.m_settingsKey == "Healthbar Display Type").OnValueChanged(int.Parse(args[0]));
// Each later argument is health/max, so "119.2/250" adds one healthbar with those two values.
TABCUnitUI[] units = args.Skip(1).Select(unit => unit.Split('/')).Select(unit => healthbars.AddHealthbar(
	new DataHandler { health = float.Parse(unit[0]), maxHealth = float.Parse(unit[1]) })).ToArray();
// This frame sends LateUpdate to the new healthbars before their text is printed.
Engine.Frame();

foreach (TextMeshPro text in units.Select(unit => unit.GetComponent<TextMeshPro>()))
	Console.WriteLine($"{Main.CurrentType}: \"{text.text}\" at size {text.fontSize}");
