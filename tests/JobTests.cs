using System.Linq;
using BetterHealthbars;
using HarmonyLib;
using Landfall.TABC;
using TMPro;
using UnityEngine;
using Xunit;

// The services and the frame loop are process-wide: one class.
public class JobTests
{
	static readonly UnitHealthbars healthbars;

	// The mod loads before the game's services are there.
	static JobTests()
	{
		new GameObject().AddComponent<Main>();
		Engine.Frame();
		new GameObject().AddComponent<GlobalSettingsHandler>();
		healthbars = new GameObject().AddComponent<UnitHealthbars>();
		// The first frame ran before any service was registered; this one runs after Awake has put
		// both services into the locator.
		Engine.Frame();
	}

	/// <summary>
	/// Single throws if the setting is missing or was added more than once, so a second
	/// registration fails every test that reads it.
	/// </summary>
	static SettingsInstance Setting => ServiceLocator.GetService<GlobalSettingsHandler>().GameplaySettings
		.Single(setting => setting.m_settingsKey == "Healthbar Display Type");

	[Fact]
	public void Loading_patches_the_unit_ui() => Assert.True(Harmony.HasAnyPatches(Main.modGUID));

	[Fact]
	public void Picking_an_option_sets_the_type()
	{
		Assert.Equal(new[] { "Health", "Fraction", "Percentage", "None" }, Setting.options);
		Setting.OnValueChanged(2);
		Assert.Equal(Main.HealthType.Percentage, Main.CurrentType);
	}

	[Fact]
	public void A_unit_healthbar_carries_centred_text()
	{
		// No frame runs here, so this checks the text component just as AddHealthbar returns it.
		TextMeshPro text = healthbars.AddHealthbar(new DataHandler()).GetComponent<TextMeshPro>();
		Assert.Equal((400f, TextAlignmentOptions.Center), (text.fontSize, text.alignment));
	}

	/// <summary>
	/// The rows show health rounded up (119.2 as 120), 119.2 of 250 as 48 %, and negative health as
	/// 0. The font size is 400 minus 15 per character, so "120 / 250" gives 400 − 135 = 265.
	/// </summary>
	[Theory]
	[InlineData(0, 119.2f, 250, "120", 355)]
	[InlineData(1, 119.2f, 250, "120 / 250", 265)]
	[InlineData(2, 119.2f, 250, "48 %", 340)]
	[InlineData(3, 119.2f, 250, "", 400)]
	[InlineData(1, -3, 80, "0 / 80", 310)]
	public void Each_frame_shows_health_in_the_picked_type(int option, float health, float max, string shown, float size)
	{
		// CurrentType is shared by all tests, so each row sets its own option rather than relying
		// on the order the tests run in.
		Setting.OnValueChanged(option);
		TABCUnitUI ui = healthbars.AddHealthbar(new DataHandler { health = health, maxHealth = max });
		Engine.Frame();
		TextMeshPro text = ui.GetComponent<TextMeshPro>();
		Assert.Equal((shown, size), (text.text, text.fontSize));
	}
}
