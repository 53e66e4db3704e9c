// The host's part, which Unity's player and the scenes do in the shipped game: player settings, the screen size
// (WIDTHxHEIGHT argument, 1024x768 by default), the scenes `update` and `game`, and the player's input as commands
// on standard input, one a line (README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
  public static void Main(string[] args)
  {
    Start(args);
    string line;
    while ((line = Console.ReadLine()) != null && Execute(line)) { }
  }

  public static void Start(params string[] args)
  {
    Application.version = "1.0";
    Application.bundleIdentifier = "com.rendafen.tilepuzzle";
    Application.quitting = false;
    Player.frameCount = 0;
    var size = (args.Length > 0 ? args[0] : "1024x768").Split('x');
    Screen.width = int.Parse(size[0]);
    Screen.height = int.Parse(size[1]);
    Player.scenes["update"] = () => new GameObject("update").AddComponent<rendafen_updatecheck>().start_scene = "game";
    Player.scenes["game"] = () =>
    {
      var main = new GameObject("_MAIN");
      main.AddComponent<GUIScript>();
      main.AddComponent<TilePuzzleScript>();
      main.AddComponent<hiscore>();
      main.AddComponent<rendafen_www>();
      main.AddComponent<Ads>();
    };
    Player.Load("update");
  }

  /// <summary>Runs one command; false when the game ends.</summary>
  public static bool Execute(string line)
  {
    var words = line.Trim().Split(' ', 2);
    var arg = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
      case "click":
        var xy = arg.Split(' ');
        Input.mousePosition = new Vector3(Number(xy[0]), Screen.height - Number(xy[1]), 0);
        Player.Press("mouse 0");
        break;
      case "key": Player.Press(arg); break;
      case "type": GUI.typed += arg; break;
      case "wait": for (int i = 0; i < Math.Round(Number(arg) * 10); i++) Player.Frame(); break;
      case "show":
        GUI.drawn.ForEach(Console.WriteLine);
        var view = WebView();
        if (view != null) Console.WriteLine("webview " + view.url + (view.shown ? " shown" : " hidden") + " top " + view.insets.top);
        break;
      case "pause":
      case "resume":
        foreach (var behaviour in Player.Behaviours()) Player.Call(behaviour, "OnApplicationPause", words[0] == "pause");
        break;
      case "web": WebView()?.Follow(arg); break;
      case "quit": return false;
      default: Console.WriteLine("unknown command: " + line); break;
    }
    return !Application.quitting;
  }

  static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

  static UniWebView WebView() => Player.Behaviours().OfType<UniWebView>().FirstOrDefault();
}
