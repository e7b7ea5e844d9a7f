/*
 * Drives the CustomGowns scene with scripted pointer input through its stages in order: choose a
 * style, drop five pieces, spray the colour spots, place the number card, then place the badge.
 * Style opens each test. Drag builds one press-move-move-release script, Pieces chains one drag
 * per tray index, and the constants replay the later steps. The checks read positions, active
 * state, sprite names, prefs and the printed log.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomGownsTests
{
    // The scene's layout: pieces swing into the tray, slots on the board "拼图" at (-3, 0); the
    // number slot at (-2, 1) and the badge slot at (-2.8, 2), cards in a row at y -3.8.
    private static readonly Vector2[] Tray = { new Vector2(4.5f, 3), new Vector2(6.5f, 3), new Vector2(4.5f, 0), new Vector2(6.5f, 0), new Vector2(5.5f, -3) };
    private static readonly Vector2[] Slots = { new Vector2(-3, 2), new Vector2(-4.6f, 1.2f), new Vector2(-1.4f, 1.2f), new Vector2(-3, 0), new Vector2(-3, -2) };
    private const string Spray = "press 5 0\nwait 0.3\nrelease\nwait 1.5";
    private const string Number = "press 3 -3.8\nmove 0.5 -1.4\nmove -2 1\nrelease\nwait 1.5";
    private const string Badge = "press 1 -3.8\nmove -0.9 -0.9\nmove -2.8 2\nrelease";

    /// <summary>Intro, then the style at (x, 1) dragged; its pieces have swung in.</summary>
    private static void Style(float x = 0)
    {
        Play.Start("CustomGowns");
        // With before set, the script reads wait 3, press x 1, move x 0.75, move x 0.5, release.
        // The intro has 3 s to end before the style is dragged half a unit down, and the final 1.5
        // s lets the pieces swing in.
        Play.Run(Drag(x, 1, x, 0.5f, "wait 3") + "\nwait 1.5");
    }

    /// <summary>Press at from, two moves ending at to, release.</summary>
    private static string Drag(float x0, float y0, float x1, float y1, string before = "")
    {
        // Invariant culture keeps decimals as 4.5 whatever the machine's locale. Example:
        // Drag(4.5, 3, -3, 2) gives press 4.5 3, a midpoint move to 0.75 2.5, then move -3 2 and
        // release.
        return string.Format(CultureInfo.InvariantCulture, "{0}\npress {1} {2}\nmove {3} {4}\nmove {5} {6}\nrelease",
            before, x0, y0, (x0 + x1) / 2, (y0 + y1) / 2, x1, y1);
    }

    private static string Pieces(params int[] pieces)
    {
        // Pieces(1, 2, 3, 4) drags every piece but the first, which lets a test place piece 0 by
        // hand.
        return string.Join("\n", pieces.Select(i => Drag(Tray[i].x, Tray[i].y, Slots[i].x, Slots[i].y)));
    }

    /// <summary>The gun's count of colour hits, as it logs them.</summary>
    private static string[] Hits()
    {
        // Log lines start with a bracketed time, so the text begins two characters past the ']'.
        // Only one-digit texts are kept, for example 1 to 5 for five hits.
        return Engine.Lines.Select(l => l.Substring(l.IndexOf(']') + 2)).Where(t => t.Length == 1 && char.IsDigit(t[0])).ToArray();
    }

    private static Vector3 At(string path) { return GameObject.Find(path).transform.position; }

    [Fact]
    public void J11_StylePiecesSprayNumberBadge_RaiseFootballindexAndPlayComic3()
    {
        Style();
        Play.Run(Pieces(0, 1, 2, 3, 4) + "\nwait 1.5\n" + Spray + "\n" + Number + "\n" + Badge + "\nwait 7");
        Assert.Equal(1, PlayerPrefs.GetInt("Footballindex"));
        Assert.True(Play.Printed("Umeng: FinishLevel CustomGowns"));
        Assert.True(Play.Active("小漫画_画面3(Clone)"));
        Play.Run("wait 10");
        Assert.Equal("关卡选择", Play.Scene);
    }

    [Fact]
    public void PiecesSnapWithin1AndCardsWithin3_ElsewhereTheyGoBack()
    {
        Style();
        const string piece = "衣服拼图1(Clone)/碎片10";
        // The drop lands 1.1 from slot (-3, 2), outside the snap radius of 1, so the piece swings
        // back to its tray place. The next drop, at 0.9, snaps.
        Play.Run(Drag(4.5f, 3, -1.9f, 2) + "\nwait 2");
        Assert.Equal(new Vector3(4.5f, 3, 0), At(piece));
        Play.Run(Drag(4.5f, 3, -2.1f, 2) + "\nwait 0.2");
        Assert.Equal(new Vector3(-3, 2, 0), At(piece));

        Play.Run(Pieces(1, 2, 3, 4) + "\nwait 1.5\n" + Spray);
        // Dropped 3.1 from the number slot at (-2, 1), the card goes back to its row and the badge
        // step does not open. The next drop, at 2.9, snaps.
        Play.Run(Drag(3, -3.8f, -2, -2.1f) + "\nwait 2");
        Assert.True(At("号码面板/号码牌/号码2").y < -3.5f);
        Assert.False(Play.Active("队标"));
        Play.Run(Drag(3, -3.8f, -2, -1.9f) + "\nwait 1.5");
        Assert.Equal(new Vector3(-2, 1, 0), At("号码/号码2"));
        Assert.True(Play.Active("队标"));
    }

    [Fact]
    public void FifthPiece_CompletesTheJigsawAndShowsTheKitOfTheStyle()
    {
        Style(4);
        Play.Run(Pieces(0, 1, 2, 3) + "\nwait 1");
        Assert.False(Play.Printed("拼图完成"));
        Assert.False(Play.Active("喷色"));
        Play.Run(Pieces(4) + "\nwait 0.6");
        Assert.True(Play.Printed("拼图完成"));
        Assert.False(Play.Active("拼衣服"));
        Assert.Equal("上衣黄", GameObject.Find("喷色/上衣").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("短裤黄", GameObject.Find("喷色/短裤").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Play.Active("拼图特效(Clone)"));
        Play.Run("wait 1.5");
        Assert.False(Play.Active("拼图特效(Clone)"));
    }

    [Fact]
    public void DragOverTheExitDialog_IsIgnoredWithoutError()
    {
        Play.Start("CustomGowns");
        // Escape opens the exit dialog before the style drag, so the drag lands on the dialog and
        // must neither throw nor choose a style.
        Play.Run(Drag(0, 1, 0, 0.5f, "wait 3\nkey Escape") + "\nclick 关闭\nwait 0.5");
        Assert.False(Play.Printed("Exception"));
        Assert.False(Play.Active("拼衣服"));
        Play.Run(Drag(0, 1, 0, 0.5f) + "\nwait 1.5\n" + Drag(4.5f, 3, -3, 2, "key Escape") + "\nclick 关闭\nwait 1.5");
        Assert.False(Play.Printed("Exception"));
        Assert.Equal(new Vector3(4.5f, 3, 0), At("衣服拼图1(Clone)/碎片10"));
    }

    [Fact]
    public void FifthColourHit_CompletesTheSpray_EachSpotCountsOnce()
    {
        Style();
        Play.Run(Pieces(0, 1, 2, 3, 4) + "\nwait 1.5");
        // One spot kept out of the circle's reach for the first spray.
        GameObject spot = GameObject.Find("喷色/颜色4");
        // With 颜色4 inactive, the first spray can reach only four spots, so the gun stays and the
        // number step waits.
        spot.SetActive(false);
        Play.Run(Spray);
        Assert.Equal(new[] { "1", "2", "3", "4" }, Hits());
        Assert.True(Play.Active("喷色/喷枪"));
        Assert.False(Play.Active("号码"));
        spot.SetActive(true);
        // The second spray logs only 5, because the four spots already hit are not counted again.
        // That fifth hit hides the gun and shows 号码.
        Play.Run(Spray);
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Hits());
        Assert.False(Play.Active("喷色/喷枪"));
        Assert.True(Play.Active("号码"));
    }

    [Fact]
    public void NumberCard_IsNotTheLast_LeadsToTheBadgesNotTheEnd()
    {
        Style();
        Play.Run(Pieces(0, 1, 2, 3, 4) + "\nwait 1.5\n" + Spray + "\n" + Number);
        Assert.True(Play.Active("队标"));
        Play.Run("wait 7");
        Assert.False(Play.Printed("texiao"));
        Assert.False(Play.Active("特效"));
        Assert.Equal(0, PlayerPrefs.GetInt("Footballindex"));
        Assert.Equal("CustomGowns", Play.Scene);
    }
}
