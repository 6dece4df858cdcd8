// Stand-in for the Unity engine, which can't be had here and is not rebuilt: only the members the
// scripts call, enough for them to run outside Unity. Resources are read from the folder
// "Resources" beside the running program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	/// <summary>
	/// Base of every engine object.
	/// </summary>
	public class Object {
	}

	/// <summary>
	/// Base of scripts attached to game objects; here it is a plain object.
	/// </summary>
	public class MonoBehaviour : Object {
	}

	/// <summary>
	/// An image used by the UI; it holds nothing here.
	/// </summary>
	public class Sprite : Object {
	}

	/// <summary>
	/// A text file loaded from Resources.
	/// </summary>
	public class TextAsset : Object {
		public string text { get; set; }
	}

	public enum TextureFormat {
		ARGB32 = 5,
	}

	/// <summary>
	/// A texture that keeps the bytes given to it; no image is decoded or uploaded.
	/// </summary>
	public class Texture2D : Object {
		byte[] data;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) {
		}

		public void LoadRawTextureData(byte[] data) {
			this.data = data;
		}

		public bool LoadImage(byte[] data) {
			this.data = data;
			return data != null;
		}

		public byte[] GetRawTextureData() {
			return data;
		}

		public void Apply() {
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	/// <summary>
	/// A mesh: its vertices and triangle indices.
	/// </summary>
	public class Mesh : Object {
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
	}

	/// <summary>
	/// No bundle format is known here: LoadFromMemory gives null, so no bundle is ever made.
	/// </summary>
	public class AssetBundle : Object {
		public static AssetBundle LoadFromMemory(byte[] binary) {
			return null;
		}

		public string[] GetAllAssetNames() {
			return new string[0];
		}

		public Object LoadAsset(string name) {
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects) {
		}
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown,
	}

	public static class Application {
		/// <summary>
		/// The neutral culture of the current UI culture, by its English name; Unknown when no
		/// member has that name.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture) {
					culture = culture.Parent;
				}
				SystemLanguage language;
				if (Enum.TryParse(culture.EnglishName, out language)) {
					return language;
				}
				return SystemLanguage.Unknown;
			}
		}
	}

	/// <summary>
	/// Saved preferences, kept in memory for the life of the program.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		public static string GetString(string key) {
			string value;
			return values.TryGetValue(key, out value) ? value : "";
		}

		public static void Save() {
		}
	}

	public static class Resources {
		/// <summary>
		/// Loads the file "Resources/path.*" beside the program: a .png or .jpg file as a
		/// Texture2D holding its bytes, any other as a TextAsset with its UTF-8 text; null when
		/// there is none.
		/// </summary>
		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		/// <summary>
		/// Loads as Load(path) does, passing over files whose object is not of the given type.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder)) {
				return null;
			}
			string name = Path.GetFileName(full);
			foreach (string file in Directory.GetFiles(folder, name + ".*")) {
				if (Path.GetFileNameWithoutExtension(file) != name) {
					continue;
				}
				Object resource;
				string extension = Path.GetExtension(file).ToLowerInvariant();
				if (extension == ".png" || extension == ".jpg") {
					Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					texture.LoadImage(File.ReadAllBytes(file));
					resource = texture;
				}
				else {
					resource = new TextAsset { text = File.ReadAllText(file, Encoding.UTF8) };
				}
				if (systemTypeInstance.IsInstanceOfType(resource)) {
					return resource;
				}
			}
			return null;
		}
	}

}

namespace UnityEngine.UI {

	/// <summary>
	/// A UI label; here it only holds its text.
	/// </summary>
	public class Text : MonoBehaviour {
		public string text { get; set; }
	}

}
