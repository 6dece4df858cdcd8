// Stand-ins for NetObf's hiding parts, which are not written as working code here: Crypto
// recognises no encryption and decrypts nothing, and PlayerPrefsProtected protects nothing.
using UnityEngine;

namespace NetObf {

	/// <summary>
	/// Recognises no encrypted text: plain text comes back as it is, and no bytes are decrypted.
	/// </summary>
	public static class Crypto {
		public static bool IsEncrypted(string text) {
			return false;
		}

		public static string Decrypt_GetMeta(string text) {
			return null;
		}

		public static string DecryptString(string text, string key) {
			return text;
		}

		public static byte[] DecryptBytes(string text, string key) {
			return null;
		}
	}

	/// <summary>
	/// Passes each call straight to PlayerPrefs, with no protection.
	/// </summary>
	public static class PlayerPrefsProtected {
		public static void SetString(string key, string value) {
			PlayerPrefs.SetString(key, value);
		}

		public static string GetString(string key) {
			return PlayerPrefs.GetString(key);
		}

		public static void Save() {
			PlayerPrefs.Save();
		}
	}

}
