// Stand-in for Unity's Application, RuntimePlatform, SystemInfo and Screen: scene loading through the host, quit flag, device facts (one device a PlayerPrefs file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		static readonly List<string> levels = new List<string>();

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		public static bool isQuit { get; private set; }
		public static string openedURL { get; private set; }
		public static string dataPath => AppContext.BaseDirectory;

		public static string persistentDataPath
		{
			get
			{
				string dir = Path.Combine(Path.GetTempPath(), "DalleRix", "persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) => PlayerLoop.LoadLevel(name, null);
		public static void LoadLevel(int index) => LoadLevel(NameOf(index));
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(NameOf(index));

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.LoadLevel(name, op);
			return op;
		}

		static string NameOf(int index) => index >= 0 && index < levels.Count ? levels[index] : index.ToString();

		internal static void SetLevel(string name)
		{
			if (!levels.Contains(name))
			{
				levels.Add(name);
			}
			loadedLevelName = name;
			loadedLevel = levels.IndexOf(name);
		}

		/// <summary>
		/// Only sets isQuit in this stub; Unity's Quit shuts the running player down.
		/// </summary>
		public static void Quit() => isQuit = true;

		/// <summary>
		/// Stores and prints the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.Error.WriteLine("OpenURL: " + url);
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			loadedLevel = 0;
			isQuit = false;
			openedURL = null;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("DalleRix:" + Environment.MachineName + ":" + Environment.UserName + (string.IsNullOrEmpty(PlayerPrefs.filePath) ? "" : ":" + Path.GetFullPath(PlayerPrefs.filePath))))).ToLowerInvariant();
		public static string deviceModel => "Stand-in Device";
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class Screen
	{
		/// <summary>
		/// Settable in this stub, while Unity's Screen.width and Screen.height are read-only.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}
}
