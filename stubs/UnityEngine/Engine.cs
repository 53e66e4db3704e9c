// Stand-in for the Unity engine (UnityEngine), a host that no registry serves: the objects, the player loop, time,
// input, screen and application members that the game's scripts call, each doing what Unity does with it.
// Player is the stand-in's own: the host registers its scenes there and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events { }
namespace UnityEngine.UI { }

namespace UnityEngine
{
  /// <summary>
  /// Unity overrides == so that a destroyed object compares equal to null; this stub does not, and
  /// a destroyed object only carries the destroyed flag.
  /// </summary>
  public class Object
  {
    public string name;
    internal bool destroyed;

    public static void Destroy(Object obj) => Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) { if (obj != null) Player.destroys.Add((obj, Time.time + t)); }
    public static void DestroyImmediate(Object obj) { if (obj != null) obj.Remove(); }
    internal virtual void Remove() => destroyed = true;
  }

  public class Component : Object
  {
    public GameObject gameObject;
    public Component GetComponent(Type type) => gameObject.components.FirstOrDefault(type.IsInstanceOfType);
    internal override void Remove() { base.Remove(); gameObject.components.Remove(this); }
  }

  public class MonoBehaviour : Component
  {
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Player.Step(this, routine);
  }

  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) { this.name = name; Player.objects.Add(this); }
    public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name);
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
      var component = (Component)Activator.CreateInstance(type);
      component.gameObject = this;
      component.name = name;
      components.Add(component);
      Player.Call(component, "Awake");
      return component;
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null);

    public void SendMessage(string methodName, object value)
    {
      bool received = false;
      foreach (var component in components.ToArray()) received |= Player.Call(component, methodName, value);
      if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    internal override void Remove()
    {
      base.Remove();
      foreach (var component in components.ToArray()) component.Remove();
      Player.objects.Remove(this);
    }
  }

  /// <summary>The player loop that Unity runs; the host registers the scenes and drives the frames.</summary>
  public static class Player
  {
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float time)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
    internal static string levelToLoad;
    internal static int frameCount;

    public static void Frame()
    {
      foreach (var behaviour in Behaviours().Where(b => !b.started)) { behaviour.started = true; Call(behaviour, "Start"); }
      foreach (var behaviour in Behaviours()) Call(behaviour, "Update");
      foreach (var waiting in routines.ToArray())
      {
        if (waiting.frame > frameCount || waiting.time > Time.time) continue;
        routines.Remove(waiting);
        Step(waiting.owner, waiting.routine);
      }
      GUI.drawn.Clear();
      // Unity calls OnGUI several times a frame, for layout, for repaint and for each input event;
      // this stub calls it once, after the coroutines.
      foreach (var behaviour in Behaviours()) Call(behaviour, "OnGUI");
      foreach (var due in destroys.Where(d => d.time <= Time.time).ToArray()) { destroys.Remove(due); due.obj.Remove(); }
      if (levelToLoad != null) Load(levelToLoad);
      PlayerPrefs.Save();
      frameCount++;
    }

    /// <summary>Drops every object and builds the named scene.</summary>
    public static void Load(string scene)
    {
      levelToLoad = null;
      foreach (var obj in objects.ToArray()) obj.Remove();
      routines.Clear();
      destroys.Clear();
      Console.WriteLine("LoadLevel: " + scene);
      scenes[scene]();
    }

    /// <summary>Presses a key (or "mouse 0") for a frame and lets it go in the next.</summary>
    public static void Press(string key)
    {
      Input.down = key;
      Frame();
      Input.down = null;
      Input.up = key;
      Frame();
      Input.up = null;
    }

    public static MonoBehaviour[] Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();

    /// <summary>Calls a script's method by name, public or not, as Unity does; an exception is logged. False when it has none.</summary>
    public static bool Call(Component component, string methodName, object value = null)
    {
      var method = component.GetType().GetMethod(methodName, Flags);
      if (method == null || component.destroyed) return false;
      try { method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value }); }
      catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
      return true;
    }

    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
      if (owner.destroyed) return;
      try
      {
        if (!routine.MoveNext()) return;
      }
      catch (Exception e) { Debug.LogError(e); return; }
      // Unity waits on a yielded coroutine, WWW or other async operation; here any value other
      // than WaitForSeconds resumes the routine in the next frame.
      float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0f;
      routines.Add((owner, routine, frameCount + 1, Time.time + wait));
    }
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public static class Time
  {
    /// <summary>Game time: 0.1 s a frame.</summary>
    public static float time => Player.frameCount / 10f;
  }

  public static class Screen
  {
    public static int width, height;
  }

  public static class Input
  {
    public static Vector3 mousePosition;
    internal static string down, up;
    public static bool GetKeyDown(string name) => name == down;
    public static bool GetKeyUp(string name) => name == up;
  }

  public static class Random
  {
    static readonly System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
  }

  public static class Mathf
  {
    public static float Abs(float f) => Math.Abs(f);
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Unity logs this as an error; this stub prints it the same way as Log.
    /// </summary>
    public static void LogError(object message) => Console.WriteLine(message);
  }

  /// <summary>
  /// This enum has far fewer members than Unity's, so its numeric values differ from Unity's.
  /// </summary>
  public enum SystemLanguage { Chinese, Danish, Dutch, English, French, German, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown }

  public static class Application
  {
    public static string version, bundleIdentifier;
    /// <summary>Set by Quit: the host ends.</summary>
    public static bool quitting;

    /// <summary>
    /// Unlike Unity, which asks the device, this reads .NET's UI culture: de-DE has the English
    /// name "German (Germany)", which is cut at " (" to give German.
    /// </summary>
    public static SystemLanguage systemLanguage =>
      Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;

    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    public static void LoadLevel(string name) => Player.levelToLoad = name;
    public static void Quit() => quitting = true;
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color black => new Color(0, 0, 0);
    public static Color white => new Color(1, 1, 1);
  }

  public struct Rect
  {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
  }
}
