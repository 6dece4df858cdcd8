// Plays Unity's part: starts the scripts the way the game would, with example/Resources as the
// game's content. Usage: dotnet run --project example -- [LANGUAGE] [TEXT...]
using System;
using NetObf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Language, translation, resource, rank-row and network steps run in sequence, each printing its
/// result; an argument-less run only lists languages and loads the two resources.
/// </summary>
class Program {

	static void Main(string[] args) {
		Console.WriteLine("Languages: " + string.Join(", ", StringLocalization.GetLanguageNames()));
		Console.WriteLine("Selected: " + StringLocalization.GetSelectedLocalizationName());

		if (args.Length > 0) {
			// The listener is added before SelectLocalizationName so that it is called for this
			// very change, as LocalizationTests expects of listeners.
			StringLocalization.AddToChangeLang(() => Console.WriteLine("Language changed to " + StringLocalization.GetSelectedLocalizationName()));
			StringLocalization.SelectLocalizationName(args[0]);
		}
		// Counting starts at 1 because args[0] is the language; a null translation prints "(no
		// translation)" instead of the key.
		for (int i = 1; i < args.Length; i++) {
			Console.WriteLine(args[i] + " -> " + (StringLocalization.Translate(args[i]) ?? "(no translation)"));
		}

		Console.WriteLine("Text resource: " + ResourcesEncryption.LoadEncryptedResourceText("welcome", null));
		Texture2D texture = ResourcesEncryption.LoadEncryptedResourceTexture("placeholder", null);
		// The count is that of the bytes the texture holds; ResourcesTests expects these to equal
		// the image file's bytes, since Texture2D keeps what LoadImage received.
		Console.WriteLine("Texture: " + texture.GetRawTextureData().Length + " bytes");

		// All three Text fields are set before any setter, since GameTests expects a setter on an
		// unassigned field to throw NullReferenceException.
		RankTextManager row = new RankTextManager { txStt = new Text(), txName = new Text(), txScore = new Text() };
		row.setStt("1");
		row.setName("Player");
		row.setScore("1200");
		Console.WriteLine("Rank row: " + row.txStt.text + " | " + row.txName.text + " | " + row.txScore.text);

		BasePackage pack = new BasePackage();
		pack.writer.Write(row.txStt.text);
		pack.writer.Write(row.txName.text);
		pack.writer.Write(row.txScore.text);
		NetworkManager.send(pack);
		// GameCenter_RTM keeps every send in order in a process-wide singleton, and nothing is
		// sent earlier in Main, so entry 0 is this package.
		var received = ISN_Singleton<GameCenter_RTM>.instance.sent[0];
		Console.WriteLine("Game Center received: " + received.data.Length + " bytes, " + received.mode);
	}

}
