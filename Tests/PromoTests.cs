using System.Text.RegularExpressions;
using Xunit;

public class PromoTests : GameTest
{
  const string Logo = @"texture made#\d+ \(x:0.00, y:0.00, width:76.00, height:76.00\)";
  const string Hub = "webview https://promo.example/hub/index.php?os=android&width=1024&height=768&lang=English";

  [Fact]
  public void UpdateScreenOffersTheStoreAndCancelGoesToTheGame()
  {
    // "2.0" is newer than the version "1.0" set by Program.Start, so the server answers ok=1 with
    // the update text checked below.
    var started = StartGame("2.0");
    var shown = Run("show");

    Assert.DoesNotContain("LoadLevel: game", started);
    Assert.Contains("texture rendafen/verlauf", shown);
    Assert.Contains("texture rendafen/screen_update", shown);
    Assert.Contains("label \"Version 2.0 is out. Please update!\"", shown);
    Assert.Contains("OpenURL: market://details?id=com.rendafen.tilepuzzle", Run("click 511 662"));
    Assert.Contains("LoadLevel: game", Run("click 836 64"));
  }

  [Fact]
  public void NoUpdateOrNoServerGoesStraightToTheGame()
  {
    // The update check is sent to the hub page, whose body has no ok field; the test still expects
    // the game scene.
    var pageWithoutOk = StartGame("1.0", "index.php");
    var current = StartGame("1.0");
    // Without a latest version the earlier server keeps running on its old port, so nothing
    // answers on the new one.
    var unreachable = StartGame();

    Assert.Contains("kein Update noetig!", current);
    Assert.Contains("LoadLevel: game", current);
    Assert.DoesNotContain("kein Update", unreachable);
    Assert.Contains("LoadLevel: game", unreachable);
    Assert.Contains("LoadLevel: game", pageWithoutOk);
  }

  [Fact]
  public void HubOpensFromTheMenuAndCloses()
  {
    StartGame("1.0");
    var hub = Run(MenuButton, Icon(6), "show");
    // The point 990, 30 lies inside the close texture, which is drawn at 948 to 1024 across and 0
    // to 76 down.
    var clickClosed = Run("click 990 30", "wait 0.1", "show");
    // Pause reaches every behaviour through OnApplicationPause; the view is expected to stay
    // hidden until resume.
    var paused = Run(Icon(6), "pause", "show");
    var resumed = Run("resume", "wait 0.1", "show");
    var pageClosed = Run("web uniwebview://close", "wait 0.1", "show");

    Assert.Matches(@"texture made#\d+ \(x:0.00, y:0.00, width:1024.00, height:76.00\)", hub);
    Assert.Matches(Logo, hub);
    Assert.Contains("texture rendafen/www_close (x:948.00, y:0.00, width:76.00, height:76.00)", hub);
    Assert.Contains(Hub + " shown top 76", hub);
    foreach (var menu in new[] { clickClosed, pageClosed })
    {
      Assert.Contains("gfx/icon_games_en", menu);
      Assert.DoesNotContain("webview", menu);
    }
    Assert.DoesNotContain("webview", paused);
    Assert.Contains(Hub + " shown top 76", resumed);
  }

  [Fact]
  public void HubLinksOpenTheStoresEvenWithoutTheServer()
  {
    StartGame();
    var hub = Run(MenuButton, Icon(6), "show");
    var android = Run("web uniwebview://link?os=android&id=com.rendafen.mariogo", "click 990 30");
    var ios = Run(Icon(6), "web uniwebview://link?os=ios&id=id42");

    Assert.DoesNotMatch(Logo, hub);
    Assert.Contains("texture rendafen/www_close", hub);
    // Without the server the page fails to load and the view stays hidden, yet its links still
    // open the stores.
    Assert.Contains(Hub + " hidden top 76", hub);
    Assert.Contains("OpenURL: market://details?id=com.rendafen.mariogo", android);
    Assert.Contains("OpenURL: https://itunes.apple.com/app/id42", ios);
  }
}
