/*
 * Translates strings by looking up a hash of the source text in three tables, and loads those
 * tables from "Localization-..." text resources chosen by the stored language or the system
 * language. The static constructor fills table_base from "Localization-def", and LoadDefaults then
 * fills table for the selected language; table_def is filled one string at a time through
 * AddToDefault. Resource text is read from Unity Resources first and from embedded assembly
 * resources second, decrypted when marked encrypted, then parsed line by line into hash-keyed
 * entries. SelectLocalizationName stores a new language, reloads table and runs the registered
 * change callbacks, and localized Unity assets use the same chain of fallback names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace NetObf {
	
	
	/// <summary>
	/// Методы для локализации строк в приложении.
	/// <para>
	/// Файл локализации ("Localization-XX" или "Localization-XX-auto" для автоматического перевода)
	/// состоит из строк вида "ключ|текст". Ключ - хэш исходной строки в шестнадцатеричном виде
	/// или сама исходная строка. Строки, начинающиеся с "//", пропускаются.
	/// </para>
	/// </summary>
	class StringLocalization {
		/// <summary>
		/// When true, _LoadDefaultResorceFile skips Unity Resources and reads only embedded
		/// assembly resources.
		/// </summary>
		static bool UseOnlyAssemblyResources = false;

		/// <summary>
		/// _Localization looks in table, then table_base, then table_def, so the selected language
		/// overrides the "def" file, which in turn overrides strings added at runtime.
		/// </summary>
		internal static Dictionary<int, string> table_def;
		internal static Dictionary<int, string> table_base;
		internal static Dictionary<int, string> table;
		/// <summary>
		/// Run by SelectLocalizationName after a language change; AddToChangeLang keeps at most one
		/// callback per delegate target.
		/// </summary>
		internal static List<Action> changeLangActions = new List<Action>();

		static StringLocalization() {
			table = new Dictionary<int, string>();
			// LoadLocalizationFileFromText always writes into the current table field, so the
			// "def" file is parsed into a fresh dictionary that is then kept as table_base before
			// table is replaced; if the file is missing, table_base stays empty.
			_LoadDefaultResorceFile("Localization-def");
			table_base = table;


			table = new Dictionary<int, string>();

			// Must come after table_base is set aside, because LoadDefaults clears table.
			LoadDefaults();
		}


		/// <summary>
		/// Read on every use, so later calls see a changed system language.
		/// </summary>
		static SystemLanguage lang {
			get {
				return Application.systemLanguage;
			}
		}

		/// <summary>
		/// Saves right after each write so that the chosen language persists at once.
		/// </summary>
		static void PlayerPrefsSetString(string name, string value) {
			PlayerPrefsProtected.SetString(name, value);
			PlayerPrefsProtected.Save();
		}
		static string PlayerPrefsGetString(string name) {
			return PlayerPrefsProtected.GetString(name);
		}


		internal static string Get2LetterISOCodeFromSystemLanguage() {
			string lang2 = "EN";
			switch (lang) {
				case SystemLanguage.Afrikaans: lang2 = "AF"; break;
				case SystemLanguage.Arabic: lang2 = "AR"; break;
				case SystemLanguage.Basque: lang2 = "EU"; break;
				case SystemLanguage.Belarusian: lang2 = "BY"; break;
				case SystemLanguage.Bulgarian: lang2 = "BG"; break;
				case SystemLanguage.Catalan: lang2 = "CA"; break;
				case SystemLanguage.Chinese: lang2 = "ZH"; break;
				case SystemLanguage.Czech: lang2 = "CS"; break;
				case SystemLanguage.Danish: lang2 = "DA"; break;
				case SystemLanguage.Dutch: lang2 = "NL"; break;
				case SystemLanguage.English: lang2 = "EN"; break;
				case SystemLanguage.Estonian: lang2 = "ET"; break;
				case SystemLanguage.Faroese: lang2 = "FO"; break;
				case SystemLanguage.Finnish: lang2 = "FI"; break;
				case SystemLanguage.French: lang2 = "FR"; break;
				case SystemLanguage.German: lang2 = "DE"; break;
				case SystemLanguage.Greek: lang2 = "EL"; break;
				case SystemLanguage.Hebrew: lang2 = "IW"; break;
				case SystemLanguage.Hungarian: lang2 = "HU"; break;
				case SystemLanguage.Icelandic: lang2 = "IS"; break;
				case SystemLanguage.Indonesian: lang2 = "IN"; break;
				case SystemLanguage.Italian: lang2 = "IT"; break;
				case SystemLanguage.Japanese: lang2 = "JA"; break;
				case SystemLanguage.Korean: lang2 = "KO"; break;
				case SystemLanguage.Latvian: lang2 = "LV"; break;
				case SystemLanguage.Lithuanian: lang2 = "LT"; break;
				case SystemLanguage.Norwegian: lang2 = "NO"; break;
				case SystemLanguage.Polish: lang2 = "PL"; break;
				case SystemLanguage.Portuguese: lang2 = "PT"; break;
				case SystemLanguage.Romanian: lang2 = "RO"; break;
				case SystemLanguage.Russian: lang2 = "RU"; break;
				case SystemLanguage.SerboCroatian: lang2 = "SH"; break;
				case SystemLanguage.Slovak: lang2 = "SK"; break;
				case SystemLanguage.Slovenian: lang2 = "SL"; break;
				case SystemLanguage.Spanish: lang2 = "ES"; break;
				case SystemLanguage.Swedish: lang2 = "SV"; break;
				case SystemLanguage.Thai: lang2 = "TH"; break;
				case SystemLanguage.Turkish: lang2 = "TR"; break;
				case SystemLanguage.Ukrainian: lang2 = "UK"; break;
				case SystemLanguage.Unknown: lang2 = "EN"; break;
				case SystemLanguage.Vietnamese: lang2 = "VI"; break;
				default:
					// Languages not listed take the current culture name up to its first hyphen,
					// so "pt-BR" gives "pt", kept lowercase; an empty culture name ends up as "EN"
					// below.
					lang2 = System.Globalization.CultureInfo.CurrentCulture.Name;
					if (lang2 != null) {
						lang2 = lang2.Split(new char[] { '-' })[0];
					}
					break;
			}
			if (string.IsNullOrEmpty(lang2)) {
				lang2 = "EN";
			}
			return lang2;
		}



		/// <summary>
		/// Добавить строку в таблицу по умолчанию.
		/// </summary>
		/// <param name="message">Текст.</param>
		internal static void AddToDefault(string message) {
			if (table_def == null) {
				table_def = new Dictionary<int, string>();
			}

			// Two messages with equal hashes share one slot, and the later one wins.
			table_def[(int) GetStringHash(message)] = message;
		}

		/// <summary>
		/// Возвращает переведённую строку из таблицы.
		/// </summary>
		/// <returns>The localization.</returns>
		/// <param name="message">Текст.</param>
		internal static string Translate(string message) {
			return _Localization((int) GetStringHash(message));
		}

		/// <summary>
		/// Возвращает хэш от текста, который используется как ключ в таблице локализации.
		/// </summary>
		/// <returns>The localization.</returns>
		/// <param name="message">Текст.</param>
		internal static int GetLocalizationKey(string message) {
			return (int) GetStringHash(message);
		}


		/// <summary>
		/// Возвращает переведённую строку из таблицы.
		/// </summary>
		/// <returns>The localization.</returns>
		/// <param name="str_id">Хэш от строки.</param>
		internal static string _Localization(int str_id) {
			// Key 0 is never looked up, so it always yields null.
			if (str_id == 0) {
				return null;
			}

			if (table != null && table.ContainsKey(str_id)) {
				return table[str_id];
			}

			if (table_base != null && table_base.ContainsKey(str_id)) {
				return table_base[str_id];
			}

			if (table_def != null && table_def.ContainsKey(str_id)) {
				return table_def[str_id];
			}


			// When no table has the key, null is returned rather than the source text, so callers
			// must supply their own fallback.
			return null;
		}


		/// <summary>
		/// Загружает соответствующий файл локализации.
		/// </summary>
		/// <returns><c>true</c>, if localization name was set, <c>false</c> otherwise.</returns>
		internal static bool SelectLocalizationName(string localization_name) {
			// Only the stored name changes here; LoadDefaults reads it back and walks its fallback
			// chain, so an unknown name still ends on the English file when one exists.
			PlayerPrefsSetString("LocalizationTools.localization_name", localization_name);
			LoadDefaults();
			// Callbacks run last-added first, and iterating downward lets a callback remove itself
			// without skipping the others.
			for (int i = changeLangActions.Count - 1; i >= 0; i--) {
				changeLangActions[i]();
			}
			// Returns true even when no file for the name was found.
			return true;
		}

		/// <summary>
		/// Получает имя выбранного языка локализации, по умолчанию - по языку системы.
		/// </summary>
		/// <returns>Язык, типа "EN" "EN_US" или помеченный для отладки.</returns>
		internal static string GetSelectedLocalizationName() {
			// An empty stored value means no explicit choice has been made, so the system language
			// is used.
			string loc = PlayerPrefsGetString("LocalizationTools.localization_name");
			if (string.IsNullOrEmpty(loc))
				loc = Get2LetterISOCodeFromSystemLanguage();
			return loc;
		}


		/// <summary>
		/// Получает список доступных языков локализации для приложения из ресурсов сборки и Unity.
		/// </summary>
		/// <returns>Языки, типа "EN" "EN_US" или помеченные для отладки.</returns>
		internal static string[] GetLanguageNames() {
			List<string> names = new List<string>();

			try {
				string[] resources = ResourcesTools.GetResourcesList(null);
				if (resources != null) {
					foreach (string resource in resources) {
						// Takes the text after the last "Localization-", so
						// "App.Res.Localization-RU.txt" gives "RU"; "def" is left out here and
						// added first below.
						int prefix_index = resource.LastIndexOf("Localization-");
						if (prefix_index >= 0 && resource.EndsWith(".txt")) {
							string lang_resource = resource.Substring(prefix_index + "Localization-".Length);
							if (lang_resource.EndsWith(".txt"))
								lang_resource = lang_resource.Substring(0, lang_resource.Length - ".txt".Length);

							if (!names.Contains(lang_resource)) {
								if (lang_resource != "def")
									names.Add(lang_resource);
							}
						}
					}
				}
			}
			catch {
			}


			try {
				// Probes all 676 two-letter codes through Resources.Load. A code with a plain file
				// is listed as "XX", and "XX-auto" is listed only when no plain file exists.
				for (char l1 = 'A'; l1 <= 'Z'; l1++) { //AF
					for (char l2 = 'A'; l2 <= 'Z'; l2++) { //AR
						string lang = l1 + "" + l2;
						// Если ресурс имеется
						if (Resources.Load("Localization-" + lang) != null) {
							// то добавляем язык если он ещё не добавлен
							if (!names.Contains(lang)) {
								names.Add(lang);
							}

						}
						// или если ресурс имеет пометку автоматического перевода и не добавлен
						else if (Resources.Load("Localization-" + lang + "-auto") != null &&
									!names.Contains(lang + "-auto")) {
							names.Add(lang + "-auto");
						}
					}
				}
			}
			catch {
			}

			// Sorting happens before "def" is inserted, so "def" is always the first entry
			// whatever other names were found.
			names.Sort();

			names.Insert(0, "def");

			return names.ToArray();
		}



		/// <summary>
		/// Skips the add when any stored callback has the same Target, so a second method on the
		/// same object is not registered; static delegates all have a null Target and match each
		/// other.
		/// </summary>
		internal static void AddToChangeLang(Action fun) {
			if (FindInChangeLang(fun) == null) {
				changeLangActions.Add(fun);
			}
		}
		internal static void RemoveFromChangeLang(Action fun) {
			var f = FindInChangeLang(fun);
			if (f != null) {
				changeLangActions.Remove(f);
			}
		}

		/// <summary>
		/// Replaces rather than merges: table is cleared first, so each loaded file discards the
		/// previous one. Returns false only for null text.
		/// </summary>
		internal static bool LoadLocalizationFileFromText(string text_content) {

			if (table == null) {
				table = new Dictionary<int, string>();
			}
			else {
				table.Clear();
			}

			if (text_content != null) {
				// Splitting on both '\r' and '\n' leaves empty entries for CRLF line endings,
				// which the check below skips.
				string[] lines = text_content.Split(new char[] { '\r', '\n' });
				foreach (string line in lines) {
					if (!string.IsNullOrEmpty(line) && !line.StartsWith("//")) {

						// find first occurence of |
						int bar_index = -1;
						// The search starts at index 1, so a leading '|' is part of the key, and a
						// bar preceded by a backslash is skipped as escaped; a line with no
						// unescaped bar is ignored.
						for (int ii = 1; ii < line.Length; ii++) {
							if (line[ii] == '|' && line[ii - 1] != '\\') {
								bar_index = ii;
								break;
							}
						}

						if (bar_index > 0 && bar_index != line.Length) {
							string locIdStr = line.Substring(0, bar_index);
							// Everything after the first bar is the message, including any further
							// bars; the two-character sequences \r, \n and \t become control
							// characters.
							string locMessage = line.Substring(bar_index + 1).Replace("\\r", "\r").Replace("\\n", "\n")
								.Replace("\\t", "\t");
							int locId = 0;
							// A key made only of hex digits is taken as a hash, so "1A2B|Hi" is
							// stored under 0x1A2B; words such as "Add" or "Face" also parse this
							// way.
							if (int.TryParse(locIdStr, NumberStyles.HexNumber,
								null, out locId)) {
								table[locId] = locMessage;
							}
							else {
								// Any other key is source text: "\|" is unescaped and the text is
								// hashed as Translate would hash it, so "Hello|Hola" matches
								// Translate("Hello").
								locId = GetLocalizationKey(locIdStr.Replace("\\|", "|"));
								table[locId] = locMessage;
							}
						}

					}
				}
				return true;
			}
			else {
				return false;
			}

		}



		internal static UnityEngine.Object LocalizedResourcesLoad(string path) {
			return LocalizedResourcesLoad_type(path, typeof(UnityEngine.Object));
		}

		/// <summary>
		/// With the stored name "EN-US" and the path "Intro", this tries Intro-EN-US, Intro-EN,
		/// Intro-EN-US-auto, Intro-EN-auto and finally plain Intro, returning the first hit.
		/// Without a stored name, the system code is tried with each suffix.
		/// </summary>
		internal static UnityEngine.Object LocalizedResourcesLoad_type(string path, Type systemTypeInstance) {
			UnityEngine.Object resource = null;
			foreach (string suffix in new string[] { "", "-auto" }) {
				string lang = PlayerPrefsGetString("LocalizationTools.localization_name");
				if (!string.IsNullOrEmpty(lang)) {
					resource = Resources.Load(path + "-" + lang + suffix, systemTypeInstance);
					if (resource != null) {
						return resource;
					}

					if (lang.Contains("-")) {
						string l = lang.Split('-')[0].Trim();
						resource = Resources.Load(path + "-" + l + suffix, systemTypeInstance);
						if (resource != null) {
							return resource;
						}
					}
				}
				else {
					resource = Resources.Load(path + "-" + Get2LetterISOCodeFromSystemLanguage() + suffix, systemTypeInstance);
					if (resource != null) {
						return resource;
					}
				}
			}

			if (resource == null) {
				resource = Resources.Load(path, systemTypeInstance);
			}

			return resource;
		}

		internal static T LocalizedResourcesLoad_Template<T>(string path) where T : UnityEngine.Object {
			return (T) LocalizedResourcesLoad_type(path, typeof(T));
		}


		/// <summary>
		/// For the stored name "EN-US" the order is Localization-EN-US, Localization-EN, the same
		/// two with "-auto", then Localization-EN and Localization-EN-auto. The first file found is
		/// loaded and ends the search.
		/// </summary>
		internal static void LoadDefaults() {
			if (table == null) {
				table = new Dictionary<int, string>();
			}
			else {
				// Cleared before the search, so if no file is found the table stays empty and
				// lookups fall through to table_base and table_def.
				table.Clear();
			}

			string localization_name = PlayerPrefsGetString("LocalizationTools.localization_name");

			if (!string.IsNullOrEmpty(localization_name)) {
				if (_LoadDefaultResorceFile("Localization-" + localization_name)) {
					return;
				}

				// search without - (2, 1 letters) (localization_name.Contains("-"))
				if (localization_name.Contains("-")) {
					string l = localization_name.Split('-')[0].Trim();
					if (_LoadDefaultResorceFile("Localization-" + l)) {
						return;
					}
				}

				if (_LoadDefaultResorceFile("Localization-" + localization_name + "-auto")) {
					return;
				}
				if (localization_name.Contains("-")) {
					string l = localization_name.Split('-')[0].Trim();
					if (_LoadDefaultResorceFile("Localization-" + l + "-auto")) {
						return;
					}
				}
			}
			else {
				if (_LoadDefaultResorceFile("Localization-" + Get2LetterISOCodeFromSystemLanguage())) {
					return;
				}

				if (_LoadDefaultResorceFile("Localization-" + Get2LetterISOCodeFromSystemLanguage() + "-auto")) {
					return;
				}
			}
			// anyway
			if (_LoadDefaultResorceFile("Localization-EN")) {
				return;
			}

			_LoadDefaultResorceFile("Localization-EN-auto");


		}


		/// <summary>
		/// Returns false when no text is found, which lets LoadDefaults move on to its next
		/// candidate; exceptions from either source are swallowed and treated as not found.
		/// </summary>
		internal static bool _LoadDefaultResorceFile(string resource_name) {
			string resource_text = null;

			if (UseOnlyAssemblyResources) {
				// searching for assebly resource (r1)
				if (resource_text == null) {
					resource_text = ReadFromAssemblyResources(resource_name);
				}
			}
			else {
				// searching for Unity Resource.Load (r1)
				try {
					if (resource_text == null) {
						resource_text = ReadFromUnityResorceAsset(resource_name);
					}
				}
				catch {
				}

				// searching for assebly resource (unity)
				try {
					if (resource_text == null) {
						resource_text = ReadFromAssemblyResources(resource_name);
					}
				}
				catch {
				}
			}

			if (resource_text == null) {
				return false;
			}
			// Encrypted files are decrypted with a null key before parsing.
			if (Crypto.IsEncrypted(resource_text)) {
				resource_text = Crypto.DecryptString(resource_text, null);
			}
			return LoadLocalizationFileFromText(resource_text);
		}


		internal static string ReadFromAssemblyResources(string resources_name) {
			// Tries the name as given, then with ".txt"; each attempt goes through the suffix
			// match in ResourcesTools.
			var str = ResourcesTools.GetResourceStreamString(null, resources_name);
			if (str == null) {
				str = ResourcesTools.GetResourceStreamString(null, resources_name + ".txt");
			}
			return str;
		}

		/// <summary>
		/// Looks next to the executing assembly's file, decoding its CodeBase URI into a local
		/// path, and tries the name and then the name plus ".txt".
		/// </summary>
		internal static string ReadFromAssemblyDirectory(string resources_name) {
			var asm_path = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
			if (!string.IsNullOrEmpty(asm_path)) {
				string final_path = Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(asm_path).Path)), resources_name);
				if (File.Exists(final_path)) {
					return File.ReadAllText(final_path);
				}

				if (File.Exists(final_path + ".txt")) {
					return File.ReadAllText(final_path + ".txt");
				}
			}
			return null;
		}

		internal static string ReadFromUnityResorceAsset(string resource_name) {
			var asset = Resources.Load(resource_name) as TextAsset;

			if (asset == null) {
				return null;
			}
			// Empty text counts as missing, so the caller goes on to assembly resources.
			if (String.IsNullOrEmpty(asset.text)) {
				return null;
			}
			return asset.text;
		}



		/// <summary>
		/// Use instantly string.GetHashCode() to see details.
		/// </summary>
		internal static uint GetStringHash(string s) {
			if (string.IsNullOrEmpty(s)) {
				return 123;
			}

			int i = 0;
			int r1 = 352654597;
			int r2 = r1;
			int length;

			for (length = s.Length; length > 0; length -= 4) {
				if (i + 1 < s.Length) {
					// Packs s[i] into the low 16 bits and s[i+1] into the high 16 bits; the int
					// shifts are arithmetic, and overflow wraps in the default unchecked context.
					r1 = ((r1 << 5) + r1 + (r1 >> 27)) ^ (s[i] | (s[i + 1] << 16));
				}
				else if (i < s.Length) {
					r1 = ((r1 << 5) + r1 + (r1 >> 27)) ^ s[i];
				}
				else {
					r1 = ((r1 << 5) + r1 + (r1 >> 27)) ^ (0);
				}

				// For "A", length is 1: r1 takes 'A' and the loop stops, so r2 keeps the seed and
				// only r1 varies.
				if (length <= 2) {
					break;
				}

				i = i + 2;

				if (i + 1 < s.Length) {
					r2 = ((r2 << 5) + r2 + (r2 >> 27)) ^ (s[i] | (s[i + 1] << 16));
				}
				else if (i < s.Length) {
					r2 = ((r2 << 5) + r2 + (r2 >> 27)) ^ s[i];
				}
				else {
					r2 = ((r2 << 5) + r2 + (r2 >> 27)) ^ (0);
				}

				i = i + 2;
			}

			// Combines r1 with r2 times a fixed multiplier, with wrapping, and reinterprets the
			// result as uint; callers cast it back to int for table keys.
			return (uint) ((r1 + (r2 * 1566083941)));
		}

		internal static Action FindInChangeLang(Action fun) {
			for (int i = changeLangActions.Count - 1; i >= 0; i--) {
				var laction = changeLangActions[i];
				// Matches by Target only, not by method; the most recently registered match is
				// returned.
				if (laction.Target == fun.Target) {
					return laction;
				}
			}
			return null;
		}

	}


	/// <summary>
	/// Test classes for standart typename search.
	/// </summary>
	class Test {
		private static string VerifyString = "{AB14CBCB-F594-434E-8146-3E317F64F331}";


		internal static bool TestStr() {
			if (VerifyString == "{F9EACB51-D1D5-45A7-B540-C254533DB2B6}") {
				return true;
			}
			return false;
		}


		internal class FirstSample {

			void Run() {

			}

		}

		internal class SecondSample {

			void Run() {

			}

		}
	}
}
