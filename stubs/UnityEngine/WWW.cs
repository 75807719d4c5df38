// Stand-in for Unity: WWW reads local files only (file:// urls and plain paths); there is no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		readonly byte[] data;

		public WWW(string url)
		{
			this.url = url;
			string path = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				path = Uri.UnescapeDataString(url.Substring(7));
			if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				error = "Cannot connect to destination host";
			else if (!File.Exists(path))
				error = "Couldn't open file " + path;
			else
				data = File.ReadAllBytes(path);
			isDone = true;
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }

		public byte[] bytes
		{
			get { return data ?? new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, bom, b.Length - bom);
			}
		}
	}
}
