// Stand-in for Unity's Resources and TextAsset: files under Resources/ in the build output, blank placeholders for everything else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] data)
		{
			bytes = data;
		}

		public byte[] bytes { get; }

		public string text
		{
			get
			{
				using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>
		/// Unity's version also returns assets such as materials, meshes and textures; this stub
		/// returns only what FindAll yields, which is GameObjects and their components.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type) => PlayerLoop.FindAll(type, true);
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			Type type = systemTypeInstance != typeof(Object) ? systemTypeInstance : file != null ? typeof(TextAsset) : typeof(GameObject);
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object found) && found != null)
			{
				return found;
			}
			string name = Path.GetFileName(path);
			Object result = null;
			if (file != null && type == typeof(TextAsset))
			{
				result = new TextAsset(File.ReadAllBytes(file)) { name = name };
			}
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Blank.Asset(name);
				result = type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			else if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type))
			{
				result = MakeBlank<Object>(name, type);
			}
			cache[key] = result;
			return result;
		}

		internal static T MakeBlank<T>(string name) where T : Object => MakeBlank<T>(name, typeof(T));

		internal static T MakeBlank<T>(string name, Type type) where T : Object
		{
			T asset = (T)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir))
				{
					if (string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(full), StringComparison.OrdinalIgnoreCase))
					{
						return file;
					}
				}
			}
			return null;
		}

		internal static void Reset() => cache.Clear();
	}
}
