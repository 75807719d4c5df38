// Stand-in for Unity: WWW reads local files only (file:// urls and plain paths); there is no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		readonly byte[] data = new byte[0];

		// read at once: done as soon as it is made; an url of another scheme or a missing file gives no data
		public WWW(string url)
		{
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			if (!path.Contains("://") && File.Exists(path))
				data = File.ReadAllBytes(path);
			isDone = true;
		}

		public bool isDone { get; private set; }

		public string text
		{
			get
			{
				int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, bom, data.Length - bom);
			}
		}
	}
}
