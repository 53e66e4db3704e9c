// Stand-in for the Unity engine (UnityEngine), a host that no registry serves: the assets (Resources, textures,
// text, sounds), PlayerPrefs kept in a plain file, and WWW over HttpClient, as far as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
  /// <summary>
  /// Loads assets from the game's Resources folders into decoded textures, text and clip lengths,
  /// keeps PlayerPrefs as key=value lines in a file, and fetches WWW requests synchronously over
  /// HttpClient.
  /// </summary>
  public enum TextureFormat { ARGB32 }

  public class Texture2D : Object
  {
    static int made;
    public readonly int width, height;
    readonly Color[] pixels;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, "made#" + ++made) { }

    Texture2D(int width, int height, string name)
    {
      this.width = width;
      this.height = height;
      this.name = name;
      pixels = new Color[width * height];
    }

    public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
    /// <summary>
    /// Does nothing in this stub, unlike Unity, which uploads the changed pixels to the GPU; here
    /// GetPixels reads the same array that SetPixel writes.
    /// </summary>
    public void Apply(bool updateMipmaps) { }

    public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
    {
      var block = new Color[blockWidth * blockHeight];
      for (int row = 0; row < blockHeight; row++)
        Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
      return block;
    }

    /// <summary>Decodes a PNG; rows bottom-up as in Unity.</summary>
    internal static Texture2D Decode(byte[] png, string name)
    {
      var image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
      var texture = new Texture2D(image.Width, image.Height, name ?? "made#" + ++made);
      for (int i = 0; i < texture.pixels.Length; i++)
      {
        int x = i % image.Width, y = image.Height - 1 - i / image.Width, at = (y * image.Width + x) * 4;
        texture.pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
      }
      return texture;
    }
  }

  public class TextAsset : Object
  {
    public string text;
  }

  public class Font : Object { }

  public class AudioClip : Object
  {
    public float length;
  }

  public class AudioSource : Component
  {
    public AudioClip clip;
    /// <summary>
    /// Prints the clip name instead of playing audio as Unity does.
    /// </summary>
    public void Play() => Console.WriteLine("sound: " + clip.name);
  }

  public static class Resources
  {
    static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
    static Dictionary<string, string> files;

    /// <summary>Finds PATH in every Resources folder of the game's two parts: png, txt or wav; null when none.</summary>
    public static Object Load(string path)
    {
      if (loaded.TryGetValue(path, out var asset)) return asset;
      files ??= FindFiles();
      if (!files.TryGetValue(path, out var file)) return null;
      switch (Path.GetExtension(file))
      {
        case ".png": asset = Texture2D.Decode(File.ReadAllBytes(file), path); break;
        case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
        case ".wav":
          var wav = File.ReadAllBytes(file);
          asset = new AudioClip { length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
          break;
        default: return null;
      }
      asset.name ??= Path.GetFileNameWithoutExtension(file);
      return loaded[path] = asset;
    }

    /// <summary>
    /// An empty body here; Unity frees unused assets and returns an AsyncOperation.
    /// </summary>
    public static void UnloadUnusedAssets() { }

    static Dictionary<string, string> FindFiles()
    {
      var root = typeof(Resources).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "SourceRoot").Value;
      var found = new Dictionary<string, string>();
      foreach (var part in new[] { "001_rendafen", "002_iMacFinalProducts" })
        foreach (var folder in Directory.GetDirectories(Path.Combine(root, part), "Resources", SearchOption.AllDirectories))
          foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            found[Path.ChangeExtension(Path.GetRelativePath(folder, file), null).Replace('\\', '/')] = file;
      return found;
    }
  }

  public static class PlayerPrefs
  {
    /// <summary>The file the preferences are kept in.</summary>
    public static string path = "playerprefs.txt";
    static Dictionary<string, string> values;
    static string valuesPath;
    static bool changed;

    static Dictionary<string, string> Values
    {
      get
      {
        if (valuesPath == path) return values;
        valuesPath = path;
        values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        return values;
      }
    }

    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out var v) ? v : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) =>
      float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

    public static void SetString(string key, string value) { Values[key] = value; changed = true; }
    public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

    /// <summary>Writes the changes to the file (the player loop does it at the end of each frame).</summary>
    public static void Save()
    {
      if (!changed) return;
      File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
      changed = false;
    }
  }

  public class WWW
  {
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
    readonly byte[] bytes;
    public readonly bool isDone = true;
    public readonly string error, text;

    public WWW(string url)
    {
      try
      {
        // Result blocks until the response arrives, so the request finishes inside the constructor
        // and isDone is fixed true, unlike Unity's WWW, which downloads in the background.
        var response = client.GetAsync(Redirect(url)).Result;
        bytes = response.Content.ReadAsByteArrayAsync().Result;
        text = Encoding.UTF8.GetString(bytes);
        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
      }
      catch (Exception e) { error = e.GetBaseException().Message; }
    }

    public Texture2D texture => Texture2D.Decode(bytes, null);

    /// <summary>WWW_REDIRECT="FROM=TO" (environment) replaces the URL start FROM by TO.</summary>
    internal static string Redirect(string url)
    {
      var redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT")?.Split('=', 2);
      return redirect?.Length == 2 && url.StartsWith(redirect[0]) ? redirect[1] + url.Substring(redirect[0].Length) : url;
    }
  }
}
