// Stand-in for Unity: Application, SleepTimeout and LayerMask.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string persistentPath;

		// Unity's Linux player folder; tests point it at a fresh folder
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					string home = Environment.GetEnvironmentVariable("HOME");
					if (string.IsNullOrEmpty(home))
						home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					persistentPath = Path.Combine(home, ".config", "unity3d", "Program");
				}
				return persistentPath;
			}
			set
			{
				persistentPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		// the renderer is not rebuilt: the screenshot is a blank 1x1 PNG
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

		public static void CaptureScreenshot(string filename)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(filename, BlankPng);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct LayerMask
	{
		// Unity's built-in layers; a name not defined gives -1
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			return layerName == "" ? -1 : Array.IndexOf(layers, layerName);
		}
	}
}
