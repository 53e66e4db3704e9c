using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as Program does, drives it with the host's commands and reads what it prints.</summary>
public abstract class GameTest : IDisposable
{
  /// <summary>
  /// The real console is kept so that Dispose can put it back.
  /// </summary>
  readonly TextWriter console = Console.Out;
  readonly StringWriter output = new StringWriter();
  HttpListener server;

  protected GameTest()
  {
    // Each test gets its own prefs file, which Dispose deletes.
    PlayerPrefs.path = Path.GetTempFileName();
    // With en-US the game's language is English, and the asserted texts depend on that.
    CultureInfo.CurrentUICulture = new CultureInfo("en-US");
    Console.SetOut(output);
  }

  public void Dispose()
  {
    Console.SetOut(console);
    server?.Stop();
    File.Delete(PlayerPrefs.path);
    CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
  }

  /// <summary>Starts the game against the promo server stand-in on a free port (none running: latest is null);
  /// a checkPage given answers the update check in place of update_check.php.</summary>
  protected string StartGame(string latest = null, string checkPage = null)
  {
    // Port 0 lets the system pick a free port. The probe is stopped so that the server can bind to
    // that port.
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    if (latest != null)
    {
      server?.Stop();
      server = PromoServer.Start(port, latest);
    }
    string from = "https://promo.example", to = "http://127.0.0.1:" + port;
    if (checkPage != null)
    {
      from += "/hub/update_check.php";
      to += "/hub/" + checkPage;
    }
    // Requests to the promo address go to the local port. With a checkPage, only the update-check
    // URL is redirected, and to that page.
    Environment.SetEnvironmentVariable("WWW_REDIRECT", from + "=" + to);
    output.GetStringBuilder().Clear();
    Program.Start();
    // Three frames at 0.1 s give the update check time to answer.
    return Run("wait 0.3");
  }

  /// <summary>Runs the commands and returns what they printed.</summary>
  protected string Run(params string[] commands)
  {
    output.GetStringBuilder().Clear();
    foreach (var command in commands) Program.Execute(command);
    return output.ToString();
  }

  protected const string MenuButton = "click 50 25";
  /// <summary>
  /// The menu icons are 126 px apart: Icon(3) clicks x 449.
  /// </summary>
  protected static string Icon(int number) => "click " + (71 + 126 * number) + " 615";

  /// <summary>A click on a dialog's button, given in the dialog's own 1024x1024 units (645 pixels wide at 1024x768).</summary>
  protected static string Dialog(int x, int y) => "click " + (int)(189 + x * 645 / 1024f) + " " + (int)(y * 645 / 1024f);

  protected static string[] Labels(string shown) => Regex.Matches(shown, "label \"(.*)\" \\(").Select(m => m.Groups[1].Value).ToArray();

  /// <summary>The puzzle's tiles in drawing order, as the number each was made with.</summary>
  protected static int[] Tiles(string shown) =>
    Regex.Matches(shown, @"texture made#(\d+) \(x:[\d.]+, y:(?!0\.00)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
}
