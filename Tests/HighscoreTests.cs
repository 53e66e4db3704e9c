/*
 * Checks the high-score table kept in PlayerPrefs under hs_name_N, hs_punkte_N and hs_datum_N. It
 * covers typing an entry that lands at its place by score, cancelling an entry, and paging the
 * table ten rows at a time. Each test writes the table after StartGame and reads it back through
 * Table or the drawn labels.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HighscoreTests : GameTest
{
  /// <summary>
  /// An entry of "--- " here means a name of "---" and an empty score.
  /// </summary>
  static string[] Table() => Enumerable.Range(1, 5).Select(r => PlayerPrefs.GetString("hs_name_" + r) + " " + PlayerPrefs.GetString("hs_punkte_" + r)).ToArray();

  [Fact]
  public void EntryPutsTheNameAtItsPlaceByScore()
  {
    StartGame();
    foreach (var (place, name, score) in new[] { (1, "Top", "10000"), (2, "Old", "9999"), (3, "Low", "5000") })
    {
      PlayerPrefs.SetString("hs_name_" + place, name);
      PlayerPrefs.SetString("hs_punkte_" + place, score);
    }
    PlayerPrefs.SetInt("gc_eintrag", 0);

    var entry = Run("key t", "type New", "wait 0.1", "show");
    // Dialog(879, 879) becomes click 742 553: 189 + 879 * 645 / 1024 = 742.67, cut to 742, and 879
    // * 645 / 1024 = 553.67, cut to 553.
    var menu = Run(Dialog(879, 879), "wait 0.1", "show");
    // Forty characters are typed but the field keeps thirty; the cancel button then leaves place
    // five as it was.
    var cancelled = Run("key t", "type " + new string('x', 40), "wait 0.1", "show", Dialog(139, 879), "wait 0.1");

    Assert.Contains("ad: banner hidden", entry);
    Assert.Contains("label \"9999\"", entry);
    Assert.Contains("textfield \"New\"", entry);
    Assert.Contains("gfx/icon_neu", menu);
    Assert.Contains("ad: banner shown", menu);
    // The new name goes above Old at the same 9999, and Low moves down to place four.
    Assert.Equal(new[] { "Top 10000", "New 9999", "Old 9999", "Low 5000", "--- " }, Table());
    Assert.Equal(DateTime.Now.ToString("dd.MM.yy"), PlayerPrefs.GetString("hs_datum_2"));
    Assert.Equal(0, PlayerPrefs.GetInt("gc_eintrag", 1));
    Assert.Contains("textfield \"" + new string('x', 30) + "\"", cancelled);
    Assert.Equal("--- ", Table()[4]);
  }

  [Fact]
  public void TableTurnsItsTenPagesAndCloses()
  {
    StartGame();
    for (int place = 1; place <= 100; place++)
    {
      PlayerPrefs.SetString("hs_name_" + place, "P" + place);
      PlayerPrefs.SetString("hs_punkte_" + place, (1000 - place).ToString());
    }

    var first = Labels(Run(MenuButton, Icon(3), "show"));
    var second = Labels(Run(Dialog(875, 879), "show"));
    // After page two, eight more clicks reach page ten; the next click wraps to page one, and the
    // previous-page button from there goes to page ten.
    for (int page = 3; page <= 10; page++) Run(Dialog(875, 879));
    var wrapped = Labels(Run(Dialog(875, 879), "show"));
    var last = Labels(Run(Dialog(137, 879), "show"));

    // Thirty labels are ten rows of place, name and score.
    Assert.Equal(30, first.Length);
    Assert.Equal(new[] { "1", "P1", "999" }, first.Take(3));
    Assert.Equal(new[] { "10", "P10", "990" }, first.Skip(27));
    Assert.Equal(new[] { "11", "P11", "989" }, second.Take(3));
    Assert.Equal(first, wrapped);
    Assert.Equal(new[] { "91", "P91", "909" }, last.Take(3));
    Assert.Contains("*** Start Gamecenter", Run(Dialog(373, 879)));
    var menu = Run(Dialog(627, 883), "wait 0.4", "show");
    Assert.DoesNotContain("gfx/hg_hs", menu);
    Assert.Contains("gfx/icon_neu", menu);
  }
}
