/*
 * Drives the AimedShot scene through GameHost's Play script, whose Run takes newline-separated
 * commands (press x y, move x y, release, wait seconds, click name), and asserts on UI texts,
 * active objects, printed lines and PlayerPrefs. Start seeds AimedShot_leveindex before Game.Go,
 * so each test begins at a chosen level; as the asserts show, an ordinary level's label is the
 * saved index plus one, and the counter reads hits over quota. Hit waits for a target resting in
 * its slot and uses Land, a model of the ball's flight, to search sight heights and finger
 * positions for a landing spot on the target and clear of obstacles. It then holds the finger
 * until the sight reaches that height and lets go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>AimedShot played from the host: the finger is held to raise the sight and let go to kick.</summary>
public class AimedShotTests
{
    [Fact]
    public void FreeModeTutorialThenSixHitsClearTheLevelAndSaveTheNext()
    {
        Play.Start("AimedShot 1");
        Play.Run("wait 1");
        Assert.Equal("长按屏幕射击标靶", Play.TextOf("AS提示1"));
        // Three quick taps clear the tutorial, which the following assert on Tips relies on.
        for (int i = 0; i < 3; i++) { Play.Run("press 0 -4.6\nrelease\nwait 0.6"); }
        Assert.False(Play.Active("Tips"));
        Assert.Equal("0/6", Play.TextOf("计数"));
        HitUntil("6/6");
        Play.Run("wait 3.5");
        Assert.True(Play.Active("过关面板"));
        Play.Run("click 下一关\nwait 1");
        Assert.Equal("2", Play.TextOf("关卡"));
        Assert.Equal("0/6", Play.TextOf("计数"));
        // The saved index is 1 while the label shows 2: the label is the index plus one.
        Assert.Equal(1, PlayerPrefs.GetInt("AimedShot_leveindex"));
    }

    [Fact]
    public void StoryModeStartsAtLevelOneAndAfterTheThirdLevelNextRaisesFootballindexAndPlaysComicFour()
    {
        Start("AimedShot", 5);
        PlayerPrefs.SetInt("Footballindex", 2);
        Assert.Equal("1", Play.TextOf("关卡"));
        for (int i = 0; i < 3; i++) { Play.Run("press 0 -4.6\nrelease\nwait 0.6"); }
        // The quotas for the first three levels: 6, 6 and 7.
        foreach (string goal in new[] { "6/6", "6/6", "7/7" })
        {
            HitUntil(goal);
            Play.Run("wait 3.5\nclick 下一关\nwait 1");
        }
        Assert.Equal(3, PlayerPrefs.GetInt("Footballindex"));
        Assert.True(Play.Active("小漫画_画面4(Clone)"));
        Assert.Equal(5, PlayerPrefs.GetInt("AimedShot_leveindex"));
        Play.Run("wait 10");
        Assert.Equal("关卡选择", Play.Scene);
    }

    [Fact]
    public void EachLevelCountsItsOwnQuota()
    {
        // The shown quota is table[level] - 1 and the label is level + 1, so saved level 1 expects
        // "2" and "0/6". The loop starts at 1, so table[0] is never checked.
        int[] table = { 7, 7, 8, 8, 9, 9, 10, 10, 11 };
        for (int level = 1; level < table.Length; level++)
        {
            Start("AimedShot 1", level);
            Assert.Equal((level + 1).ToString(), Play.TextOf("关卡"));
            Assert.Equal("0/" + (table[level] - 1), Play.TextOf("计数"));
        }
    }

    [Fact]
    public void TheLevelClearsOnTheHitThatReachesItsQuotaAndNotBefore()
    {
        Start("AimedShot 1", 1);
        for (int hits = 1; hits <= 5; hits++)
        {
            Hit();
            Assert.Equal(hits + "/6", Play.TextOf("计数"));
        }
        Assert.False(Play.Printed("通关"));
        Assert.True(Play.Active("第2关"));
        Hit();
        Assert.True(Play.Printed("通关"));
        Assert.False(Play.Active("第2关"));
        Assert.Equal(2, PlayerPrefs.GetInt("AimedShot_leveindex"));
    }

    [Fact]
    public void ASavedIndexPastTheLastLevelStartsTheBossLevel()
    {
        // Index 10 is past the ordinary levels, so the label reads "10" rather than index plus
        // one, and the Boss object is active.
        Start("AimedShot 1", 10);
        Assert.Equal("10", Play.TextOf("关卡"));
        Assert.True(Play.Active("Boss"));
    }

    [Fact]
    public void ContinuingIsOfferedOnceRefillsTheTimerAndAPauseRetryDoesNotUseItUp()
    {
        Start("AimedShot 1", 1);
        WaitForPanel();
        Assert.True(Play.Active("继续面板"));
        Assert.False(Play.Active("失败面板"));
        // After 继续, the bar has not run out by 9.5 s but has by 10.5 s, which shows the timer was
        // refilled.
        Play.Run("wait 1\nclick 继续\nwait 9.5");
        Assert.False(Play.Active("失败面板"));
        Play.Run("wait 1");
        Assert.True(Play.Active("失败面板"));
        Assert.False(Play.Active("继续面板"));
        Play.Run("click 重来\nwait 1\nclick 暂停\nwait 0.5\nclick 重玩");
        WaitForPanel();
        Assert.True(Play.Active("继续面板"));
    }

    [Fact]
    public void AJumpFromTheLevelButtonsStartsTheNewLevelFromZeroWithoutTheContinuePanel()
    {
        Start("AimedShot 1", 2);
        Hit();
        Assert.Equal("1/7", Play.TextOf("计数"));
        Play.Run("click 选关5\nwait 1");
        Assert.Equal("5", Play.TextOf("关卡"));
        Assert.Equal("0/8", Play.TextOf("计数"));
        Assert.False(Play.Active("继续面板"));
    }

    [Fact]
    public void AFingerOnThePauseButtonIsIgnoredAndTheNailScoresOnceAfterARetry()
    {
        Start("AimedShot 1", 3);
        // (8.15, 4.35) is where the pause button is pressed; the finger starts there and later
        // drags across it, and no exception may be printed.
        Play.Run("press 8.15 4.35\nrelease\npress 3 -4.6\nwait 0.3\nmove 8.15 4.35\nwait 0.2\nmove 3 -4.6\nrelease\nwait 1");
        Assert.False(Play.Printed("Exception"));
        Play.Run("press 0 -4.6\nwait 1.05\nrelease\nwait 1.5");
        Assert.Equal("1/7", Play.TextOf("计数"));
        // The retry must not let the same nail score again, so the count stays at 1/7.
        Play.Run("click 暂停\nwait 0.5\nclick 重玩\nwait 1.5\npress 0 -4.6\nwait 1.05\nrelease\nwait 1.5");
        Assert.Equal("1/7", Play.TextOf("计数"));
    }

    [Fact]
    public void APauseRetryDuringTheTutorialResumesThePlay()
    {
        AimedShotNormalProgress.Instance = null; // no timer bar yet, as at the game's first start
        Start("AimedShot 1", 0);
        Play.Run("click 暂停\nwait 0.5\nclick 重玩\nwait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Printed("Exception"));
    }

    [Fact]
    public void ARunOutTimerEndsTheLevelOnce()
    {
        Start("AimedShot", 0);
        for (int i = 0; i < 3; i++) { Play.Run("press 0 -4.6\nrelease\nwait 0.6"); }
        Hit();
        // Polls for up to 60 x 0.25 = 15 s, then waits 20 s more so that a second timeout would
        // show in the count.
        for (int i = 0; i < 60 && !Play.Printed("时间到"); i++) { Play.Run("wait 0.25"); }
        Play.Run("wait 20");
        Assert.Equal(1, Play.Count("时间到"));
        Assert.Equal(1, Play.Count("Audio: 失败"));
        Assert.False(Play.Active("继续面板"));
        Assert.True(Play.Active("Tips"));
    }

    /// <summary>A fresh start with saved progress, then the scene through SceneLoading.</summary>
    private static void Start(string scene, int savedLevel)
    {
        Play.Start();
        PlayerPrefs.SetInt("AimedShot_leveindex", savedLevel);
        // The saved index must be set before Game.Go, because the scene reads it when it loads.
        Game.Go(scene);
        Play.Run("wait 1");
    }

    private static void WaitForPanel()
    {
        // Gives up after 100 x 0.25 = 25 s of play.
        for (int i = 0; i < 100 && !Play.Active("继续面板") && !Play.Active("失败面板"); i++) { Play.Run("wait 0.25"); }
    }

    private static void HitUntil(string goal)
    {
        // At most 20 shots, so a miss cannot loop forever; the assert then reports the shortfall.
        for (int i = 0; i < 20 && Play.TextOf("计数") != goal; i++) { Hit(); }
        Assert.Equal(goal, Play.TextOf("计数"));
    }

    /// <summary>Waits for a target in its slot, holds the finger under it until the sight is where the
    /// ball will come down on the target (clear of obstacles), lets go, and waits for the ball.</summary>
    private static void Hit()
    {
        List<Vector3> targets = Targets();
        // Polls frame by frame for up to about 5 s (300 x 0.0167).
        for (int i = 0; i < 300 && targets.Count == 0; i++)
        {
            Play.Run("wait 0.0167");
            targets = Targets();
        }
        Vector3 e = targets[0];
        // Only obstacles whose parent is named 物体 are counted.
        List<Vector3> obstacles = Engine.AllObjects().Where(g => g.activeInHierarchy && g.name.StartsWith("障碍") && g.transform.parent.name == "物体")
            .Select(g => g.transform.position).ToList();
        (double x, double y, double err) best = (e.x, e.y, 99);
        // Sight heights run from -3.5 up to just under e.y + 1.6 in steps of 0.05; for e.y = 2 the
        // last row is j = 151, by = 3.55.
        for (int j = 10; j < (e.y + 5.6) / 0.05; j++)
        {
            double by = -4 + 0.05 * j;
            // Heights within 0.03 of 1 are skipped, where Land switches its speed divisor from 6
            // to 10.
            for (int i = -40; i <= 40 && Math.Abs(by - 1) > 0.03; i++)
            {
                // Finger x spans the target's x plus or minus 2 in steps of 0.05.
                double bx = e.x + 0.05 * i;
                (double lx, double ly) = Land(bx, by);
                double err = Math.Sqrt((lx - e.x) * (lx - e.x) + (ly - e.y) * (ly - e.y));
                // A landing counts as blocked within 1.55 across and 0.85 vertically of an
                // obstacle's centre.
                if (err < best.err && !obstacles.Any(o => Math.Abs(lx - o.x) < 1.55 && Math.Abs(ly - o.y) < 0.85)) { best = (bx, by, err); }
            }
        }
        Play.Run(FormattableString.Invariant($"press {best.x:0.00} -4.6"));
        // A missing sight makes the comparison false, so the loop keeps waiting, for at most 200
        // frames.
        for (int i = 0; i < 200 && !(GameObject.Find("瞄准镜 1(Clone)")?.transform.position.y >= best.y - 0.001); i++) { Play.Run("wait 0.0167"); }
        Play.Run("release\nwait 0.5");
    }

    /// <summary>Where the player expects the ball to come down: it flies from (0, -5) towards the
    /// sight in steps of 0.1 s with a sideways pull, and stops once within 0.4 below the sight.</summary>
    private static (double, double) Land(double bx, double by)
    {
        // t is flight time at speed 6 below height 1 and 10 above it, and the pull points the way
        // bx lies. Example: bx = 0, by = 3 gives t = 0.8, g = -10, vx = 4, vy = 10.
        double t = Math.Sqrt(bx * bx + (by + 5) * (by + 5)) / (by < 1 ? 6 : 10), g = bx > 0 ? 10 : -10;
        double vx = bx / t - 0.5 * g * t, vy = (by + 5) / t, x = 0, y = -5, dt = 0;
        // Continuing the example, y rises 1 per step and stops after 8 steps at y = 3 (above 2.6),
        // with x summing (4 - k) x 0.1 over k = 1..8 to -0.4, so the landing is (-0.4, 3).
        for (int i = 0; i < 200 && y <= by - 0.4 && Math.Sqrt((bx - x) * (bx - x) + (by - y) * (by - y)) >= 0.1; i++)
        {
            dt += 0.02;
            x += (vx + g * dt * 5) * 0.1;
            y += vy * 0.1;
        }
        return (x, y);
    }

    /// <summary>Targets that reached their slot in the level being played.</summary>
    private static List<Vector3> Targets()
    {
        // A target counts as in its slot once its x is within 0.01 of its parent's x.
        return Engine.AllObjects().Where(g => g.activeInHierarchy && g.name == "标靶(Clone)" && g.tag == "Enemy"
            && Mathf.Abs(g.transform.position.x - g.transform.parent.position.x) < 0.01f).Select(g => g.transform.position).ToList();
    }
}
