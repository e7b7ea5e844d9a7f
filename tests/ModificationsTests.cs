/*
 * Plays the two character-hunt scenes by scripted taps. Each level shows a card with the character
 * to look for and how many are hidden, then a grid of clones in which only those items should be
 * tapped. Start can seed saved progress before the scene loads, and Round reads the card and waits
 * until the grid is playable. Items, Looks, Tap and FindAll then locate and tap the wanted clones.
 */
using System.Globalization;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>汉字找茬 and 老师批改作业: find the wrong characters in the grid.</summary>
public class ModificationsTests
{
    /// <summary>The scene, with saved progress (level being played, its wrong-character count) when given.</summary>
    private static void Start(string scene, int level = 0, int errorFont = 0)
    {
        Play.Start();
        if (level > 0)
        {
            // These are set after Play.Start and before Game.Go, so the scene reads them when it
            // loads; level 0 leaves the prefs untouched.
            PlayerPrefs.SetInt("ModiLevelIndex", level);
            PlayerPrefs.SetInt("ModiErrorFont", errorFont);
        }
        Game.Go(scene);
    }

    /// <summary>The card's count of wrong characters, read by the last Round.</summary>
    private static string _count;

    /// <summary>Reads the card (the character to look for), closes it and waits out the 3-2-1 and the grid.</summary>
    private static string Round()
    {
        Play.Run("wait 0.6");
        // _count is static and overwritten by every Round, so a check must read it before the next
        // Round.
        _count = Play.TextOf("提示卡/错字数量");
        string wanted = GameObject.Find("提示卡/提示字").GetComponent<Image>().sprite.name;
        Play.Run("click 提示卡\nwait 5");
        return wanted;
    }

    private static GameObject[] Items()
    {
        return Engine.FindAll("字(Clone)").ToArray();
    }

    /// <summary>
    /// The first child's sprite shows the character; later children may be added, as the timeout
    /// check counts.
    /// </summary>
    private static bool Looks(GameObject item, string wanted) { return item.transform.GetChild(0).GetComponent<Image>().sprite.name == wanted; }

    /// <summary>A tap on one grid item: `click 字(Clone)@N`, N its place among the clones.</summary>
    private static void Tap(GameObject item)
    {
        // Clicks take a 1-based place among the clones, hence + 1. Items is read afresh so the
        // place matches the clones as they are now.
        Play.Run("click 字(Clone)@" + (System.Array.IndexOf(Items(), item) + 1));
    }

    private static void FindAll(string wanted)
    {
        foreach (GameObject item in Items().Where(i => Looks(i, wanted))) { Tap(item); }
    }

    private static string Digits()
    {
        // The digits are read from 计时3 down to 计时0, and a point is put after the first two: 0, 6,
        // 4, 2 gives 06.42.
        string d = string.Concat(Enumerable.Range(0, 4).Select(i => Play.TextOf("进度条/计时" + (3 - i))));
        return d.Substring(0, 2) + "." + d.Substring(2);
    }

    [Fact]
    public void J14_TheGuidedFirstLevelThenTheNextLevelIsSaved()
    {
        Start("汉字找茬");
        string wanted = Round();
        Assert.Equal("1", _count);
        Assert.Equal("1", Play.TextOf("关卡"));
        GameObject[] items = Items();
        Assert.Equal(15, items.Length);
        Assert.Single(items, i => Looks(i, wanted));
        Assert.All(items, i => Assert.Equal(Looks(i, wanted), i.GetComponent<Button>().interactable));
        Assert.True(Play.Active("引导遮罩"));
        FindAll(wanted);
        Play.Run("wait 0.6");
        Assert.False(Play.Active("引导遮罩"));
        Assert.True(Play.Printed("Umeng: FinishLevel 汉字找茬"));
        Play.Run("click 下一关\nwait 1.2");
        Assert.Equal("2", Play.TextOf("关卡"));
        Assert.Equal("2", Play.TextOf("提示卡/错字数量"));
        Assert.Equal(2, PlayerPrefs.GetInt("ModiLevelIndex"));
    }

    [Fact]
    public void J15_ThreeLevelsOfTenSecondsThenTheWinAndTheReload()
    {
        Start("老师批改作业");
        for (int level = 1; level <= 3; level++)
        {
            FindAll(Round());
            // Each level logs the 10-second line twice, so the count halved equals the levels
            // begun.
            Assert.Equal(level, Play.Count("倒数时间为10") / 2);
            Play.Run("wait 0.6\nclick 下一关\nwait 1");
        }
        Assert.True(Play.Printed("完成所有关卡。胜利"));
        Play.Run("wait 3.3");
        Assert.Equal("老师批改作业", Play.Scene);
        Play.Run("wait 0.4");
        Assert.Equal("汉字找茬", Play.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("ModiLevelIndex"));
    }

    /// <summary>The time per wrong-character count, shown by the digits as the seconds left.</summary>
    [Theory]
    [InlineData(3, 3, 7)]
    [InlineData(4, 4, 9)]
    [InlineData(9, 5, 11)]
    public void TheTimeFollowsTheWrongCharacterCountAndTheDigitsCountDown(int level, int errorFont, int seconds)
    {
        Start("汉字找茬", level, errorFont);
        string wanted = Round();
        Assert.Equal(errorFont.ToString(), _count);
        Assert.Equal(errorFont, Items().Count(i => Looks(i, wanted)));
        Play.Run("wait 1");
        // For these rows the time is twice the count plus one: a count of 3 gives 7 s, 4 gives 9 s
        // and 5 gives 11 s.
        string started = Engine.Lines.Last(l => l.Contains("倒数时间为" + seconds));
        // The log line's time sits between '[' and ']'. The seconds left now are that time's limit
        // less the real time since then, checked to within a few hundredths.
        double at = double.Parse(started.Substring(1, started.IndexOf(']') - 1), CultureInfo.InvariantCulture);
        double left = seconds - (Engine.RealTime - at);
        Assert.InRange(double.Parse(Digits(), CultureInfo.InvariantCulture), left - 0.03, left + 0.02);
    }

    [Fact]
    public void WhenTimeRunsOutTheWrongOnesAreCircledThenAgainReloadsTheLevel()
    {
        Start("汉字找茬", 3, 3);
        string wanted = Round();
        Play.Run("wait 7.1");
        Assert.Equal("00.00", Digits());
        Assert.True(Play.Printed("Audio: 时间到！"));
        Play.Run("wait 3");
        // After the timeout every wanted item holds one more child than the others: three against
        // two.
        Assert.All(Items(), i => Assert.Equal(Looks(i, wanted) ? 3 : 2, i.transform.childCount));
        Assert.True(Play.Active("再来"));
        Play.Run("click 再来一次\nwait 0.6");
        // The start line for level 3 has appeared twice, once at the first load and once after
        // 再来一次.
        Assert.Equal(2, Play.Count("当前关卡：3"));
    }

    [Fact]
    public void ThreeLivesThenTheFourthMistakeFails()
    {
        Start("汉字找茬", 3, 3);
        string wanted = Round();
        GameObject[] right = Items().Where(i => !Looks(i, wanted)).ToArray();
        for (int i = 0; i < 3; i++)
        {
            Tap(right[i]);
            Play.Run("wait 0.6");
            // Each mistake clears one life, taken from 命3 down to 命1, and the fourth mistake
            // fails.
            Assert.Equal(i + 1, GameObject.Find("机会").GetComponentsInChildren<Image>().Count(life => life.color.a == 0));
            Assert.Equal(0, GameObject.Find("机会/命" + (3 - i)).GetComponent<Image>().color.a);
            Assert.False(Play.Printed("Audio: 失败"));
        }
        Tap(right[3]);
        Assert.True(Play.Printed("Audio: 失败"));
        Play.Run("wait 3.1");
        Assert.True(Play.Active("再来"));
    }

    /// <summary>Levels 5, 10 and 15 switch to the grids of 18, 20 and 24, played into or resumed past.</summary>
    [Theory]
    [InlineData(4, 4, "Grid18", 18, false)]
    [InlineData(9, 5, "Grid20", 20, false)]
    [InlineData(14, 5, "Grid24", 24, false)]
    [InlineData(6, 2, "Grid18", 18, true)]
    [InlineData(11, 2, "Grid20", 20, true)]
    [InlineData(16, 2, "Grid24", 24, true)]
    public void TheGridGrowsAtLevels5_10_15AndIsRestoredFromSavedProgress(int level, int errorFont, string grid, int size, bool resumed)
    {
        Start("汉字找茬", level, errorFont);
        Play.Run("wait 0.1");
        // Resumed rows start past the grid change, so the larger grid is active at once;
        // played-into rows see it only after the next level.
        Assert.Equal(resumed, Play.Active(grid));
        if (!resumed)
        {
            FindAll(Round());
            Play.Run("wait 0.6\nclick 下一关\nwait 1.2");
            Assert.Equal((level + 1).ToString(), Play.TextOf("关卡"));
            Assert.Equal(level + 1, PlayerPrefs.GetInt("ModiLevelIndex"));
        }
        string wanted = Round();
        Assert.Equal(size, GameObject.Find(grid).transform.childCount);
        Assert.Equal(size, Items().Length);
        // The first level on a new grid has one wanted item; a resumed level keeps the saved
        // count.
        Assert.Equal(resumed ? errorFont : 1, Items().Count(i => Looks(i, wanted)));
    }

    [Fact]
    public void ProgressIsSavedOnlyForward()
    {
        Start("老师批改作业", 7, 3);
        FindAll(Round());
        Play.Run("wait 0.6\nclick 下一关\nwait 1");
        // 老师批改作业 starts at level 1 despite the saved 7. Finishing that level does not lower the
        // saved level or its count.
        Assert.Equal("2", Play.TextOf("关卡"));
        Assert.Equal(7, PlayerPrefs.GetInt("ModiLevelIndex"));
        Assert.Equal(3, PlayerPrefs.GetInt("ModiErrorFont"));
    }

    /// <summary>Continue, then Return, pressed while the pause menu is still sliding in.</summary>
    [Fact]
    public void ClosingThePauseMenuWhileItSlidesInLeavesTimeRunning()
    {
        Start("汉字找茬", 3, 3);
        Round();
        Play.Run("click 暂停按钮\nwait 0.3\nclick 继续\nwait 1");
        Assert.Equal(1f, Time.timeScale);
        Play.Run("click 暂停按钮\nwait 0.3\nclick 返回\nwait 3");
        Assert.Equal("游戏入口", Play.Scene);
    }
}
