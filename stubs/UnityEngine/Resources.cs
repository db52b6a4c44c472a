// Stand-in for Unity's assets and Resources: assets are read from the Resources folder beside the
// program. .bytes and .txt give a TextAsset, .png a Sprite, .prefab (a blank placeholder) an empty
// GameObject template of that name.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string name = Path.GetFileName(path);
			foreach (string extension in new[] { ".bytes", ".txt", ".png", ".prefab" })
			{
				string file = Path.Combine(folder, path + extension);
				if (!File.Exists(file))
					continue;
				Object asset;
				if (extension == ".prefab")
					asset = new GameObject(name, false);
				else if (extension == ".png")
				{
					var texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
					texture.LoadImage(File.ReadAllBytes(file));
					asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
					asset.name = name;
				}
				else
					asset = new TextAsset { bytes = File.ReadAllBytes(file), name = name };
				if (systemTypeInstance.IsInstanceOfType(asset))
					return asset;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		// Takes the size from PNG bytes; anything else is refused and leaves the texture as it was.
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < signature.Length; i++)
				if (data[i] != signature[i])
					return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture };
		}
	}
}
