using UnityEngine;

namespace NetObf {

	static class TextureExtensions {

		/// <summary>
		/// Loads encoded image bytes (PNG, JPG) into the texture.
		/// </summary>
		internal static bool LoadImageCustom(this Texture2D texture, byte[] data) {
			return texture.LoadImage(data);
		}

	}

}
