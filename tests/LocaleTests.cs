/*
 * Tests DalrilinLocale and tk2dTextMeshLocalizer: choosing the language from the culture on first
 * play, saving that choice, switching languages live, and reporting bad keys and malformed files.
 * Locale builds a fresh locale from the language files under a given culture. Text creates a
 * localized text mesh for a key.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocaleTests
{
	public LocaleTests()
	{
		// Clearing prefs means every test starts as a first play.
		PlayerPrefs.DeleteAll();
	}

	static void Locale(string culture, params string[] texts)
	{
		Engine.Clear();
		if (texts.Length == 0)
			texts = new[] { "English", "French" }.Select(f => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Languages/" + f + ".json"))).ToArray();
		var was = CultureInfo.CurrentCulture;
		// The culture is swapped only while the locale wakes, then restored, so other tests keep
		// the process culture.
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		Scene.Wake(Scene.Inactive("Locale").AddComponent<DalrilinLocale>(), "languageFiles", texts.Select(t => new TextAsset(t)).ToArray());
		CultureInfo.CurrentCulture = was;
	}

	static tk2dTextMesh Text(string key)
	{
		var text = Scene.Inactive(key).AddComponent<tk2dTextMesh>();
		Scene.Wake(text.AddComponent<tk2dTextMeshLocalizer>(), "key", key);
		return text;
	}

	[Fact]
	public void FrenchOnFirstPlayThenSaved()
	{
		Locale("fr-FR");
		Assert.Equal("Jouer", Text("Play").text);
		PlayerPrefs.SetInt("isFirstPlayedBubbleZoo", 1);
		Locale("en-US");
		// Once the first-play flag is saved, an en-US culture still gets the French ID 1 chosen
		// earlier.
		Assert.Equal(1, DalrilinLocale.LanguageID);
	}

	[Fact]
	public void LocalisesWrapsAndRelocalises()
	{
		Locale("en-US");
		var play = Text("Play");
		Assert.Equal("Play", play.text);
		var level = Text("Level");
		level.gameObject.SetActive(false);
		DalrilinLocale.LanguageID = 3;
		// An ID of 3 is beyond the two loaded languages and reads back as 1.
		Assert.Equal(1, DalrilinLocale.LanguageID);
		Assert.Equal("Jouer", play.text);
		level.gameObject.SetActive(true);
		// The inactive text picks up the new language once it is activated again.
		Assert.Equal("Niveau", level.text);
		var localizer = play.GetComponent<tk2dTextMeshLocalizer>();
		localizer.Key = "Paused";
		Assert.Equal("Pause", play.text);
		var log = Scene.Errors(() => localizer.Key = "Nope");
		// An unknown key is shown as the key prefixed with "$" and is written to the error output.
		Assert.Equal("$Nope", play.text);
		Assert.Contains("Nope", log);
	}

	[Fact]
	public void MalformedFileLogsItsLine()
	{
		var log = Scene.Errors(() => Locale("en-US", "{\n\"Play\": \"Play\",\n\"Level\" \"Level\"\n}"));
		Assert.Contains("line 3", log);
	}
}
