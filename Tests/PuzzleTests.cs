/*
 * Plays the puzzle through clicks and keys: the start after a failed update check, tile swaps up
 * to a win, the menu, the new-game, options, save and help dialogs, and German texts. Tiles are
 * known by the number of their made texture, and Order shifts those numbers so the lowest is 0. A
 * tile whose value equals its index is in place, which is how the shuffle and the swaps are
 * checked.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
  /// <summary>
  /// For example, textures made#12 to #20 give 0 to 8.
  /// </summary>
  static int[] Order(int[] tiles) => tiles.Select(t => t - tiles.Min()).ToArray();
  static string Info(string shown) => Regex.Match(shown, "Time: .* Score: \\d+").Value;

  [Fact]
  public void StartShowsTheShuffledPuzzleAfterTheUpdateCheckFails()
  {
    var started = StartGame();
    // Together with the 0.3 s in StartGame this makes ten frames, 1 s of game time, hence Time
    // 0:00:01 and a bonus of 490.
    var shown = Run("wait 0.7", "show");

    Assert.Contains("LoadLevel: game", started);
    Assert.Contains("ad: banner created (unten)", started);
    var order = Order(Tiles(shown));
    Assert.Equal(9, order.Length);
    // No tile may start at its own place.
    Assert.DoesNotContain(order.Where((tile, position) => tile == position), _ => true);
    Assert.Equal(9, Regex.Matches(shown, "texture gfx/gitter").Count);
    Assert.Contains("texture gfx/info_leiste", shown);
    Assert.Contains("label \"Time: 0:00:01 Bonus: 490 Score: 0\"", shown);
    Assert.Contains("texture gfx/icon_menu", shown);
  }

  [Fact]
  public void SwappingTilesScoresTheBonusAndTheLastOneWins()
  {
    StartGame();
    // Slot 1 holds a 2 x 2 animals puzzle with both pairs swapped. The clicks open the save
    // dialog, load the slot, leave the dialog and close the menu with icon 5.
    PlayerPrefs.SetString("save_thema_1", "animals");
    PlayerPrefs.SetString("save_motiv_1", "1");
    PlayerPrefs.SetInt("save_tx_1", 2);
    PlayerPrefs.SetInt("save_ty_1", 2);
    PlayerPrefs.SetString("save_gemischt_1", "1,0,3,2,");
    Run(MenuButton, Icon(2), Dialog(855, 189), "wait 0.1", Dialog(875, 880), Icon(5));
    var before = Run("show");
    int bonus = int.Parse(Regex.Match(before, "Bonus: (\\d+)").Groups[1].Value);

    // At 1024x768 these are the two top tiles of the 2 x 2 grid; the host turns y measured from
    // the top into Unity's y measured from the bottom.
    var swapped = Run("click 256 210", "click 768 210", "show");
    var later = Run("wait 2.2", "show");
    var won = Run("click 100 650", "click 950 650", "show");

    Assert.Equal(new[] { 1, 0, 3, 2 }, Order(Tiles(before)));
    Assert.Equal(new[] { 0, 1, 3, 2 }, Order(Tiles(swapped)));
    Assert.Contains("sound: ok", swapped);
    // The correct swap adds the current bonus to the score and resets the bonus to 500; 2.2 s
    // later the bonus has fallen by 20 to 480.
    Assert.Equal("Time: 0:00:01 Bonus: 500 Score: " + bonus, Info(swapped));
    Assert.Equal("Time: 0:00:03 Bonus: 480 Score: " + bonus, Info(later));
    Assert.Contains("sound: sieg", won);
    Assert.DoesNotContain("gfx/gitter", won);
    Assert.Contains("label \"New highscore!\"", won);
    // The winning swap adds the 480 bonus, so the highscore shown is bonus + 480.
    Assert.Contains("label \"" + (bonus + 480) + "\"", won);
  }

  [Fact]
  public void MenuOpensClosesAndQuits()
  {
    StartGame();
    var menu = Run(MenuButton, "show");
    var closed = Run(Icon(5), "show");
    Run(MenuButton);

    Assert.Equal(8, Regex.Matches(menu, "texture gfx/icon_(neu|option|save|hs|frage|exit_en|games_en|quit_en) ").Count);
    Assert.DoesNotContain("gfx/icon_neu", closed);
    Assert.Contains("gfx/icon_menu", closed);
    // Icon 7 is click 953 615; quitting sets Application.quitting, so Execute returns false.
    Assert.False(Program.Execute(Icon(7)));
  }

  [Fact]
  public void NewGameChoosesMotifSizeAndMode()
  {
    StartGame();
    Assert.Contains("gfx/icon_neu", Run(MenuButton, Icon(0), Dialog(140, 880), "show"));
    var theme = Labels(Run(Icon(0), "show"))[1].Split(' ')[0];
    var themes = new[] { "Animals", "Buildings", "Landscapes", "Sea", "Traffic", "Trees", "Work", "Plants", "Mixed" };
    // Going left index + 1 times from the current theme wraps round to Mixed, the last one; from
    // Animals, at index 0, a single click does it.
    for (int i = 0; i <= System.Array.IndexOf(themes, theme); i++) Run(Dialog(107, 90));

    Assert.Equal("Mixed 1 / 9", Labels(Run("show"))[1]);
    Assert.Equal("Animals 1 / 12", Labels(Run(Dialog(903, 90), "show"))[1]);
    var wrapped = Run(Dialog(107, 289), "show");
    Assert.Equal("Animals 12 / 12", Labels(wrapped)[1]);
    Assert.Contains("texture motiv/animals/12 ", wrapped);
    Assert.Equal("Animals 1 / 12", Labels(Run(Dialog(903, 289), "show"))[1]);
    Assert.Equal("2 x 2", Labels(Run(Dialog(107, 560), "show"))[2]);
    for (int i = 0; i < 6; i++) Run(Dialog(903, 560));
    Assert.Equal("7 x 7", Labels(Run("show"))[2]);
    Assert.Equal("Relax game", Labels(Run(Dialog(107, 699), "show"))[3]);
    Assert.Equal("Highscore game", Labels(Run(Dialog(903, 699), "show"))[3]);

    var started = Run(Dialog(875, 880), "wait 0.1", "show");
    Assert.Contains("ad: interstitial shown", started);
    Assert.Contains("*** Init_Puzzle() animals/1", started);
    Assert.Equal(49, Tiles(started).Length);
    Assert.Equal("Time: 0:00:00 Bonus: 500 Score: 0", Info(started));
    // The dialog keeps 7 x 7, so one step left gives 6 x 6, which is 36 tiles; a relax game shows
    // no time bar.
    var relax = Run(MenuButton, Icon(0), Dialog(107, 560), Dialog(107, 699), Dialog(875, 880), "wait 0.1", "show");
    Assert.Equal(36, Tiles(relax).Length);
    Assert.DoesNotContain("Time:", relax);
  }

  [Fact]
  public void OptionsSwitchSoundForGoodAndResetHighscores()
  {
    StartGame();
    PlayerPrefs.SetString("hs_punkte_1", "700");
    var options = Run(MenuButton, Icon(1), "show");
    var off = Run(Dialog(386, 361), "show");
    // Resets the table, so hs_punkte_1 then reads as empty.
    Run(Dialog(518, 590));
    var menu = Run(Dialog(875, 880), "show");

    Assert.Contains("sound: menu", options);
    Assert.Contains("texture gfx/haken", options);
    Assert.DoesNotContain("gfx/haken", off);
    Assert.Equal("", PlayerPrefs.GetString("hs_punkte_1"));
    Assert.Contains("gfx/icon_neu", menu);
    // PlayerPrefs.path stays the same file until Dispose, so the switched-off sound lasts through
    // the restart.
    StartGame();
    Assert.DoesNotContain("sound:", Run(MenuButton, Icon(0), Dialog(875, 880), "wait 0.1"));
  }

  [Fact]
  public void SaveAndLoadBringBackThePuzzle()
  {
    var motif = Regex.Match(StartGame(), "datei: (\\S+)").Groups[1].Value;
    var order = Order(Tiles(Run("show")));
    // Clicks the top-left tile, then the cell where that tile belongs, at column order[0] % 3 and
    // row order[0] / 3, with cells 336 by 211 pixels apart. For order[0] = 4 that is click 504
    // 368, which scores and makes save_punkte_1 greater than 0.
    Run("click 168 157", $"click {168 + 336 * (order[0] % 3)} {157 + 211 * (order[0] / 3)}");
    order = Order(Tiles(Run("show")));

    var saved = Run(MenuButton, Icon(2), Dialog(179, 189), "show");
    // A new game with the next theme replaces the puzzle, so the load has to bring the saved one
    // back.
    Run(Dialog(875, 880), Icon(0), Dialog(903, 90), Dialog(875, 880), "wait 0.1");
    var loaded = Run(MenuButton, Icon(2), Dialog(855, 189), "wait 0.1", "show");

    Assert.Matches("label \"\\d\\d\\.\\d\\d\\.\\d\\d \\d\\d:\\d\\d\"", saved);
    Assert.Contains("label \"empty\"", saved);
    Assert.Contains("*** Init_Puzzle() " + motif, loaded);
    Assert.Equal(order, Order(Tiles(loaded)));
    var time = (int)PlayerPrefs.GetFloat("save_zeit_1");
    // The saved time is a float, and the label shows it in whole seconds.
    Assert.Equal($"Time: 0:00:{time:00} Bonus: 500 Score: {PlayerPrefs.GetInt("save_punkte_1")}", Info(loaded));
    Assert.True(PlayerPrefs.GetInt("save_punkte_1") > 0);
  }

  [Fact]
  public void HelpShowsAndGoesBackToTheMenu()
  {
    StartGame();
    var help = Run(MenuButton, Icon(4), "show");
    var menu = Run(Dialog(875, 880), "show");

    Assert.Contains("texture gfx/hg_hilfe", help);
    Assert.DoesNotContain("hg_hilfe", menu);
    Assert.Contains("gfx/icon_neu", menu);
  }

  [Fact]
  public void GermanSystemLanguageGivesGermanTexts()
  {
    // Application.systemLanguage reads this culture, and Dispose resets it.
    CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
    StartGame();
    var menu = Run(MenuButton, "show");

    Assert.Contains("label \"Zeit: 0:00:01 Bonus: 490 Punkte: 0\"", menu);
    Assert.Contains("texture gfx/icon_exit_de", menu);
    Assert.Contains("texture gfx/icon_games_de", menu);
  }
}
