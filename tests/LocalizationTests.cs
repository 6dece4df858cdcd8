/*
 * Checks StringLocalization on the tests' language data: how keys resolve through a language and
 * the default table, how selections fall back and notify listeners, how the UI culture stands in
 * for no choice, how names are listed and how localized resources are picked.
 */
using System;
using System.Globalization;
using NetObf;
using UnityEngine;
using Xunit;

// The tests share static state: localization tables, PlayerPrefs and the Game Center singleton.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests {

	[Fact]
	public void Translate_ReadsHashKeysTextKeysAndEscapes() {
		StringLocalization.SelectLocalizationName("RU");
		Assert.Equal("Настройки", StringLocalization.Translate("Options"));
		Assert.Equal("Играть", StringLocalization.Translate("Play"));
		Assert.Equal("Первая\nВторая", StringLocalization.Translate("Rules"));
		Assert.Equal("А или Б", StringLocalization.Translate("A|B"));
		// A key starting with // and an unknown key both give null, not the key.
		Assert.Null(StringLocalization.Translate("//Hidden"));
		Assert.Null(StringLocalization.Translate("Nowhere"));
		// The default file fills what the language lacks; AddToDefault comes last.
		Assert.Equal("Help", StringLocalization.Translate("Help"));
		// AddToDefault only fills keys no table has: "Only in code" translates to itself, while
		// "Play" keeps the RU text.
		StringLocalization.AddToDefault("Only in code");
		StringLocalization.AddToDefault("Play");
		Assert.Equal("Only in code", StringLocalization.Translate("Only in code"));
		Assert.Equal("Играть", StringLocalization.Translate("Play"));
	}

	[Fact]
	public void SelectLocalizationName_SavesReloadsInOrderAndCallsListeners() {
		int calls = 0;
		Action listener = () => calls++;
		StringLocalization.AddToChangeLang(listener);
		// RU-XX has no table of its own yet stays the selected name and yields Russian text.
		StringLocalization.SelectLocalizationName("RU-XX");
		Assert.Equal("RU-XX", StringLocalization.GetSelectedLocalizationName());
		Assert.Equal("Играть", StringLocalization.Translate("Play"));
		Assert.Equal(1, calls);
		// With the listener removed, the three later selections leave calls at 1.
		StringLocalization.RemoveFromChangeLang(listener);

		StringLocalization.SelectLocalizationName("RU");
		Assert.Equal("Играть", StringLocalization.Translate("Play"));
		// DE is listed only as DE-auto, yet selecting DE still gives German text.
		StringLocalization.SelectLocalizationName("DE");
		Assert.Equal("Spielen", StringLocalization.Translate("Play"));
		StringLocalization.SelectLocalizationName("ZZ");
		// ZZ matches no language, so "Play" comes from the default table.
		Assert.Equal("Play game", StringLocalization.Translate("Play"));
		Assert.Equal(1, calls);
	}

	[Fact]
	public void NoSavedChoice_UsesSystemLanguageCode() {
		CultureInfo saved = CultureInfo.CurrentUICulture;
		try {
			CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
			// An empty name leaves no choice, so the UI culture decides: ru-RU climbs to neutral
			// ru, whose English name "Russian" parses to SystemLanguage.Russian, giving code RU.
			StringLocalization.SelectLocalizationName("");
			Assert.Equal("RU", StringLocalization.GetSelectedLocalizationName());
			Assert.Equal("Играть", StringLocalization.Translate("Play"));
			CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
			// The name is read again with no new selection, so it follows the culture at call
			// time; the invariant culture's English name parses to no member, giving Unknown, and
			// EN is expected.
			Assert.Equal("EN", StringLocalization.GetSelectedLocalizationName());
		}
		finally {
			// CurrentUICulture is restored in finally so a failed assert can't leak ru-RU or
			// invariant into other tests.
			CultureInfo.CurrentUICulture = saved;
		}
	}

	[Fact]
	public void GetLanguageNames_DefFirstThenSortedAutoOnlyWithoutPlainFile() {
		// def comes first and the rest follow alphabetically.
		Assert.Equal(new[] { "def", "DE-auto", "EN", "RU" }, StringLocalization.GetLanguageNames());
	}

	[Fact]
	public void LocalizedResourcesLoad_PrefersLanguageVariantAndFiltersPlainByType() {
		StringLocalization.SelectLocalizationName("RU-XX");
		Assert.Equal("Заметка", ((TextAsset) StringLocalization.LocalizedResourcesLoad("note")).text);
		StringLocalization.SelectLocalizationName("EN");
		Assert.Equal("Note", ((TextAsset) StringLocalization.LocalizedResourcesLoad("note")).text);
		// The plain note is a TextAsset, so asking for a Texture2D gives null.
		Assert.Null(StringLocalization.LocalizedResourcesLoad_type("note", typeof(Texture2D)));
		// A language variant of another type is passed over for the typed plain resource.
		StringLocalization.SelectLocalizationName("RU");
		Assert.NotNull(StringLocalization.LocalizedResourcesLoad_Template<Texture2D>("image"));
	}

}
