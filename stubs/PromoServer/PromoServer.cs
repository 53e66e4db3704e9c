// Stand-in for the publisher's server promo.example, which can't be had here: the update check, the more-games
// hub page and its logo, served on 127.0.0.1. Usage: dotnet run --project stubs/PromoServer -- PORT LATEST
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class PromoServer
{
  public static void Main(string[] args)
  {
    Start(int.Parse(args[0]), args[1]);
    Console.WriteLine("promo server stand-in on http://127.0.0.1:" + args[0] + "/hub/, latest version " + args[1]);
    Thread.Sleep(Timeout.Infinite);
  }

  public static HttpListener Start(int port, string latest)
  {
    var newest = Version.Parse(latest);
    var listener = new HttpListener();
    listener.Prefixes.Add("http://127.0.0.1:" + port + "/hub/");
    listener.Start();
    new Thread(() =>
    {
      while (listener.IsListening)
        try { Answer(listener.GetContext(), newest); }
        catch (HttpListenerException) { }
    }) { IsBackground = true }.Start();
    return listener;
  }

  static void Answer(HttpListenerContext context, Version latest)
  {
    var query = context.Request.QueryString;
    var body = new byte[0];
    switch (context.Request.Url.AbsolutePath)
    {
      case "/hub/update_check.php":
        bool older = Version.TryParse(query["app_version"], out var version) && version < latest;
        body = Encoding.UTF8.GetBytes(older ? "ok=1&update_text=Version " + latest + " is out. Please update!" : "ok=0");
        break;
      case "/hub/index.php":
        context.Response.ContentType = "text/html";
        body = Encoding.UTF8.GetBytes("<html><body><h1>More games</h1>"
          + "<p><a href=\"uniwebview://link?os=android&id=com.rendafen.mariogo\">Mario Go for Android</a></p>"
          + "<p><a href=\"uniwebview://link?os=ios&id=id1000000001\">Mario Go for iOS</a></p>"
          + "<p><a href=\"uniwebview://close\">Back to the game</a></p></body></html>");
        break;
      case "/hub/logo/hub_logo.png":
        context.Response.ContentType = "image/png";
        body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "hub_logo.png"));
        break;
      default:
        context.Response.StatusCode = 404;
        break;
    }
    context.Response.OutputStream.Write(body);
    context.Response.Close();
  }
}
