using System.Collections.Generic;
using UnityEngine;

namespace NetObf {

	/// <summary>
	/// Обеспечивает зашифрованную загрузку ресурсов.
	/// </summary>
	class ResourcesEncryption {

		/// <summary>
		/// When true, every loader in this class skips the per-language lookup and calls
		/// Resources.Load with the bare name.
		/// </summary>
		static bool disableLocalization = false;

		/// <summary>
		/// Принудительно отключает использование StringLocalization.LocalizedResourcesLoad - загрузка будет выполняется через Resources.Load.
		/// </summary>
		internal static void LoadEncryptedResourceDisbaleLocalization(bool disable_localization) {
			disableLocalization = disable_localization;
		}


		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованная строка, то расшифровывает её.
		/// </summary>
		internal static string LoadEncryptedResourceText(string resource_name, string key) {
			TextAsset asset;
			// The localized lookup tries the selected-language and "-auto" variants first and
			// falls back to the plain path.
			if (!disableLocalization) {
				asset = StringLocalization.LocalizedResourcesLoad(resource_name) as TextAsset;
			}
			else {
				asset = Resources.Load(resource_name) as TextAsset;
			}

			if (asset == null) {
				return null;
			}

			string val = asset.text;
			if (val == null) {
				return null;
			}


			// Decryption is attempted even when the text carries no encryption mark; what happens
			// to plain text depends on Crypto.DecryptString.
			return Crypto.DecryptString(val, key);
		}

		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованный массив байт, то расшифровывает его.
		/// </summary>
		internal static byte[] LoadEncryptedResourceBinary(string resource_name, string key) {
			TextAsset asset;
			if (!disableLocalization) {
				asset = StringLocalization.LocalizedResourcesLoad(resource_name) as TextAsset;
			}
			else {
				asset = Resources.Load(resource_name) as TextAsset;
			}

			if (asset == null) {
				return null;
			}

			string val = asset.text;
			if (val == null) {
				return null;
			}

			return Crypto.DecryptBytes(val, key);
		}

		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованный массив байт, то расшифровывает его.
		/// </summary>
		internal static Texture2D LoadEncryptedResourceTexture(string resource_name, string key) {
			string str = null;
			TextAsset asset;
			if (!disableLocalization) {
				asset = StringLocalization.LocalizedResourcesLoad(resource_name) as TextAsset;
			}
			else {
				asset = Resources.Load(resource_name) as TextAsset;
			}
			if (asset != null) {
				str = asset.text;
			}

			// Empty or unencrypted text means the resource is not an encrypted texture, so the
			// same name is loaded again as an ordinary Texture2D.
			if (string.IsNullOrEmpty(str) || !Crypto.IsEncrypted(str)) {
				Texture2D tex;
				if (!disableLocalization) {
					tex = StringLocalization.LocalizedResourcesLoad_Template<Texture2D>(resource_name);
				}
				else {
					tex = Resources.Load(resource_name) as Texture2D;
				}
				return tex;
			}



			byte[] val = Crypto.DecryptBytes(str, key);

			int width = 0, height = 0;
			// Custom decrypt, need data from meta
			TextureFormat format = TextureFormat.ARGB32;
			bool tex2D_mipmap = false, tex2D_linear = false, tex_custom = false;


			// Metadata "IMAGE:w,h,format,mips" (separators may be ',', ';' or 'x'), e.g.
			// "IMAGE:256x128,4,3" gives 256x128, format 4, mipmaps on because 3 > 1.
			string meta = Crypto.Decrypt_GetMeta(str);
			if (meta != null && meta.StartsWith("IMAGE:")) {
				string[] imageSizes = meta.Substring("IMAGE:".Length).Split(",;x".ToCharArray());
				// A mip count of 1 or less, or an unparsable one, leaves mipmaps off.
				if (imageSizes.Length >= 4) {
					int mipmap = 0;
					if (int.TryParse(imageSizes[3], out mipmap)) {
						if (mipmap > 1) {
							tex2D_mipmap = true;
						}
						else {
							tex2D_mipmap = false;
						}
					}
				}
				// customFormatTexture
				if (imageSizes.Length >= 3) {
					int textureFormat = 0;
					// A parsed format marks the payload as raw pixel data rather than an encoded
					// image file.
					if (int.TryParse(imageSizes[2], out textureFormat)) {
						format = (TextureFormat)textureFormat;
						tex_custom = true;
					}
				}
				if (imageSizes.Length >= 2) {
					int.TryParse(imageSizes[0], out width);
					int.TryParse(imageSizes[1], out height);
				}

			}
			// запасной вариант
			if (width <= 0 || height <= 0) {
				width = 512;
				height = 512;
			}

			Texture2D tex2D = null;
			// Raw data needs Apply to upload it, and the constructor used here has no linear flag,
			// so tex2D_linear is never applied on this path.
			if (tex_custom) {
				tex2D = new Texture2D(width, height, format, tex2D_mipmap);
				tex2D.LoadRawTextureData(val);
				tex2D.Apply();
			}
			else {
				tex2D = new Texture2D(width, height, format, tex2D_mipmap, tex2D_linear);
				tex2D.LoadImageCustom(val);
			}

			return tex2D;
		}


		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованный массив байт, то расшифровывает его.
		/// </summary>
		internal static Texture2D LoadEncryptedResourceTextureEx(string resource_name, string key, int width, int height, TextureFormat format, bool mipmap, bool linear) {
			string str = null;

			TextAsset asset;
			if (!disableLocalization) {
				asset = StringLocalization.LocalizedResourcesLoad(resource_name) as TextAsset;
			}
			else {
				asset = Resources.Load(resource_name) as TextAsset;
			}
			if (asset != null) {
				str = asset.text;
			}

			// The caller's width, height, format, mipmap and linear settings are ignored when the
			// resource is loaded as an ordinary texture.
			if (string.IsNullOrEmpty(str) || !Crypto.IsEncrypted(str)) {
				Texture2D loaded_tex;
				if (!disableLocalization) {
					loaded_tex = StringLocalization.LocalizedResourcesLoad_Template<Texture2D>(resource_name);
				}
				else {
					loaded_tex = Resources.Load(resource_name) as Texture2D;
				}
				return loaded_tex;
			}

			byte[] data = Crypto.DecryptBytes(str, key);

			bool meta_custom = false;
			string meta = Crypto.Decrypt_GetMeta(str);
			if (meta != null && meta.StartsWith("IMAGE:")) {
				string[] imageSizes = meta.Substring("IMAGE:".Length).Split(",;x".ToCharArray());
				if (imageSizes.Length >= 4) {
					int mip = 0;
					if (int.TryParse(imageSizes[3], out mip)) {
						if (mip > 1) {
							mipmap = true;
						}
						else {
							mipmap = false;
						}
					}
				}
				// customFormatTexture
				if (imageSizes.Length >= 3) {
					int textureFormat = 0;
					if (int.TryParse(imageSizes[2], out textureFormat)) {
						format = (TextureFormat)textureFormat;
						meta_custom = true;
					}
				}
				// Metadata sizes replace the caller's only when those are non-positive or a raw
				// format was given; raw data must use the stored dimensions.
				if ((width <= 0 || height <= 0 || meta_custom) && imageSizes.Length >= 2) {
					int.TryParse(imageSizes[0], out width);
					int.TryParse(imageSizes[1], out height);
				}
			}

			// запасной вариант
			if (width <= 0 || height <= 0) {
				width = 512;
				height = 512;
			}

			Texture2D tex = null;
			// Unlike LoadEncryptedResourceTexture, the encoded-image path here calls LoadImage,
			// and the caller's linear flag reaches the constructor.
			if (meta_custom) {
				tex = new Texture2D(width, height, format, mipmap);
				tex.LoadRawTextureData(data);
				tex.Apply();
			}
			else {
				tex = new Texture2D(width, height, format, mipmap, linear);
				tex.LoadImage(data);
			}

			return tex;
		}


		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованный массив байт, то расшифровывает его.
		/// </summary>
		internal static IList<Mesh> LoadEncryptedResourceMesh(string resource_name, string key) {
			byte[] asset = LoadEncryptedResourceBinary(resource_name, key);
			if (asset == null) {
				return null;
			}
			return BaseMeshSerializer.Load(asset);
		}

		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованный массив байт, то расшифровывает его и передаёт в AssetBundle.LoadFromMemory.
		/// </summary>
		internal static AssetBundle LoadEncryptedResourceAssetBundle(string resource_name, string key) {
			byte[] asset = LoadEncryptedResourceBinary(resource_name, key);
			// With no decryptable bytes, the name is tried as a plain AssetBundle object.
			if (asset == null) {
				return (disableLocalization ? Resources.Load(resource_name) : StringLocalization.LocalizedResourcesLoad(resource_name)) as AssetBundle;
			}
			
			return AssetBundle.LoadFromMemory(asset);
		}

		/// <summary>
		/// Выполняет Resources.Load содержимого ресурса, и если это зашифрованный массив байт, то расшифровывает его и передаёт в AssetBundle.LoadFromMemory.
		/// </summary>
		internal static UnityEngine.Object LoadEncryptedResourceAssetObject(string resource_name, string key) {
			byte[] asset = LoadEncryptedResourceBinary(resource_name, key);
			if (asset == null) {
				// Any plain object under the name is returned as it is, without opening a bundle.
				return disableLocalization ? Resources.Load(resource_name) : StringLocalization.LocalizedResourcesLoad(resource_name);
			}

			AssetBundle bundle = AssetBundle.LoadFromMemory(asset);
			if (bundle == null) {
				return null;
			}

			var assetNames = bundle.GetAllAssetNames();
			if (assetNames == null || assetNames.Length == 0) {
				bundle.Unload(false);
				return null;
			}
			// Only the first asset of the bundle is returned; the bundle is unloaded with false so
			// that asset stays alive while the bundle's file data is freed.
			var result = bundle.LoadAsset(assetNames[0]);
			bundle.Unload(false);
			return result;
		}
	}

}
