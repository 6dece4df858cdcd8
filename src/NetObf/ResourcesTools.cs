/*
 * Locates resources embedded in an assembly and reads them as bytes or UTF-8 text, using this
 * class's own assembly when none is given. The list of resource names is cached per assembly full
 * name in a static dictionary. A lookup tries the exact name first, then a suffix match against
 * that cached list.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace NetObf {

	class ResourcesTools {

		/// <summary>
		/// Filled lazily by GetResourcesList and never cleared, so each assembly's name list is
		/// read from the assembly only once.
		/// </summary>
		static Dictionary<string, string[]> resources = new Dictionary<string, string[]>();

		/// <summary>
		/// Return resources names.
		/// </summary>
		internal static string[] GetResourcesList(Assembly assembly) {
			string[] resources_list;
			if (assembly == null) {
				assembly = typeof(ResourcesTools).Assembly;
			}
			if (!resources.ContainsKey(assembly.FullName)) {
				resources_list = assembly.GetManifestResourceNames();
				resources[assembly.FullName] = resources_list;
			}
			else {
				resources_list = resources[assembly.FullName];
			}
			return resources_list;
		}

		/// <summary>
		/// Get resource access stream.
		/// </summary>
		internal static Stream GetResourceStream(Assembly assembly, string name) {
			if (assembly == null) {
				assembly = typeof(ResourcesTools).Assembly;
			}
			var stream = assembly.GetManifestResourceStream(name);
			if (stream != null) {
				return stream;
			}
			var files = GetResourcesList(assembly);
			foreach (string f in files) {
				// Matching on a dot boundary lets "Localization-RU.txt" find
				// "App.Res.Localization-RU.txt"; the first match in manifest order wins.
				if (f.EndsWith("." + name)) {
					return assembly.GetManifestResourceStream(f);
				}
			}
			return null;
		}

		/// <summary>
		/// Get resource file in bytes.
		/// </summary>
		public static byte[] GetResourceStreamBytes(Assembly assembly, string name) {
			Stream stream = GetResourceStream(assembly, name);
			if (stream == null) {
				return null;
			}
			// The whole stream is read into one buffer sized from its length, and the stream is
			// closed here, so callers get no open handle back.
			byte[] buffer = new byte[stream.Length];
			stream.Read(buffer, 0, (int)stream.Length);
			stream.Close();
			return buffer;
		}

		/// <summary>
		/// Get resource in UTF8 encoding.
		/// </summary>
		public static string GetResourceStreamString(Assembly assembly, string name) {
			byte[] buffer = GetResourceStreamBytes(assembly, name);
			if (buffer == null) {
				return null;
			}
			return System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
		}

	}

}
