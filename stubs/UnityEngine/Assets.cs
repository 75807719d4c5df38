// Stand-in for Unity: the asset types (TextAsset, Sprite, AudioClip) and Resources, which reads src/Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			data = bytes;
		}

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, bom, data.Length - bom);
			}
		}
	}

	// blank placeholder: nothing is drawn
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	// no sound is played: a clip is its name and length in seconds
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public static class Resources
	{
		static readonly string[] TextExt = { ".txt", ".xml", ".json", ".bytes" };

		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string root;

		// src/Assets/Resources, found walking up from the program's folder or the current folder
		static string Root
		{
			get
			{
				if (root == null)
				{
					foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					{
						for (DirectoryInfo d = new DirectoryInfo(start); d != null && root == null; d = d.Parent)
						{
							string r = Path.Combine(d.FullName, "src", "Assets", "Resources");
							if (Directory.Exists(r))
								root = r;
						}
						if (root != null)
							break;
					}
				}
				return root;
			}
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset))
				return asset;
			if (Root == null)
				return null;
			string dir = Root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Find(Directory.GetDirectories(dir), parts[i], true);
			string file = dir == null ? null : Find(Directory.GetFiles(dir), parts[parts.Length - 1], false);
			if (file == null)
				return null;
			asset = Read(file);
			if (asset != null)
				loaded[path] = asset;
			return asset;
		}

		static string Find(string[] entries, string name, bool isDir)
		{
			foreach (string e in entries)
			{
				string n = isDir ? Path.GetFileName(e) : Path.GetFileNameWithoutExtension(e);
				if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
					return e;
			}
			return null;
		}

		static Object Read(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (Array.IndexOf(TextExt, ext) >= 0)
				return new TextAsset(name, File.ReadAllBytes(file));
			if (ext == ".wav")
				return new AudioClip(name, WavLength(File.ReadAllBytes(file)));
			return null;
		}

		// seconds of sound in a RIFF/WAVE file: data size / bytes per second
		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int p = 12; p + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, p, 4);
				int size = BitConverter.ToInt32(b, p + 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(b, p + 12);
				else if (id == "data" && byteRate > 0)
					return (float)size / byteRate;
				p += 8 + size + (size & 1);
			}
			return 0f;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> e in loaded)
			{
				if (ReferenceEquals(e.Value, assetToUnload))
				{
					loaded.Remove(e.Key);
					break;
				}
			}
		}
	}
}
