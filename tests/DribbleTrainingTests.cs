/*
 * Checks the dribbling run and its guided course by scripted input. Vertical drags change lane,
 * the two buttons jump and slide, and BG scrolls left as the player runs. BgX, PlayerY and
 * BarWidth read the state each check needs. Until steps time frame by frame until BG has scrolled
 * far enough, so a check can act at a chosen point of the course. The player's lanes sit at y -2.3
 * and 2.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DribbleTrainingTests
{
    /// <summary>
    /// Each drag spans one unit, past the half unit a lane change needs.
    /// </summary>
    private const string Up = "press 0 0\nmove 0 1\nrelease", Down = "press 0 1\nmove 0 0\nrelease";
    private const string Slide = "click 滑行按钮", Jump = "click 跳跃按钮";

    private static float BgX { get { return GameObject.Find("BG").transform.position.x; } }
    private static float PlayerY { get { return GameObject.Find("Player").transform.position.y; } }
    private static float BarWidth { get { return ((RectTransform)GameObject.Find("Canvas/进度条/进度").transform).sizeDelta.x; } }

    /// <summary>Waits, as a player watching the course, until BG has scrolled to x.</summary>
    private static void Until(float x)
    {
        // Steps of 0.0167 s are about one frame at 60 frames a second. The cap of 6000 steps,
        // about 100 s, ends the loop if BG stops scrolling.
        for (int i = 0; i < 6000 && BgX > x; i++) { Play.Run("wait 0.0167"); }
    }

    [Fact]
    public void J12_TheRunChangesLaneTripsReachesTheEndAndPlaysComic2()
    {
        Play.Start("DribbleTraining");
        Play.Run(Up + "\nwait 1");
        Assert.Equal(2f, PlayerY, 2);
        Play.Run("wait 27.5");
        Assert.Equal(2, Play.Count("撞到了"));     // the two top-lane obstacles
        Assert.True(Play.Printed("Umeng: FinishLevel DribbleTraining"));
        Assert.Equal(1, PlayerPrefs.GetInt("Footballindex"));
        Assert.True(Play.Active("GameEndCanvas/小漫画_画面2(Clone)"));
        Play.Run("wait 7");
        Assert.Equal("关卡选择", Play.Scene);
    }

    [Fact]
    public void J13_TheCourseGoesOnAtEachStopOnTheRightInputThenLoadsTheRun()
    {
        Play.Start("DribbleTrainingCourse");
        Play.Run("wait 0.5\nclick 开始按钮\nwait 2\n" + Up + "\nwait 2.5\n" + Down + "\nwait 2.5\n" + Slide + "\nwait 2.5\n" + Jump + "\nwait 8");
        Assert.Equal("DribbleTraining", Play.Scene);
        Assert.Equal(2, Play.Count("Audio: 上下拖动避开障碍物"));
        Assert.True(Play.Printed("Audio: 点击滑行按钮划过栏杆") && Play.Printed("Audio: 点击跳跃按钮跳过栏杆"));
        Assert.False(Play.Printed("摔倒"));

        Play.Run("go DribbleTrainingCourse\nwait 0.5\nclick 跳过按钮");
        Assert.Equal("DribbleTraining", Play.Scene);
    }

    [Fact]
    public void ADragChangesLaneOnlyPastHalfAUnit()
    {
        Play.Start("DribbleTraining");
        // The pointer is still held: 0.45 up leaves the player in the bottom lane, and moving on
        // to 0.55 changes lane before release.
        Play.Run("press 0 0\nmove 0 0.45\nwait 0.6");
        Assert.Equal(-2.3f, PlayerY, 2);
        Play.Run("move 0 0.55\nwait 0.6\nrelease");
        Assert.Equal(2f, PlayerY, 2);
        Play.Run("press 0 0\nmove 0 -0.45\nwait 0.6");
        Assert.Equal(2f, PlayerY, 2);
        Play.Run("move 0 -0.55\nwait 0.6\nrelease");
        Assert.Equal(-2.3f, PlayerY, 2);
    }

    /// <summary>
    /// The low hurdle (local x 31) meets the player when BG is at -35.25, the high bar (39) at
    /// -43.25, at 4 a second. A jump is safe from 0.1 s to 0.9 s after the press, a slide from the
    /// press to 0.9 s.
    /// </summary>
    [Theory]
    [InlineData("click 跳跃按钮", -35.25f, 0.05f, "撞到了低障碍物", true)]
    [InlineData("click 跳跃按钮", -35.25f, 0.4f, "撞到了低障碍物", false)]
    [InlineData("click 跳跃按钮", -35.25f, 1.0f, "撞到了低障碍物", true)]
    [InlineData("click 滑行按钮", -43.25f, 0f, "撞到了高障碍物", false)]
    [InlineData("click 滑行按钮", -43.25f, 0.7f, "撞到了高障碍物", true)]
    public void JumpAndSlideAreSafeOnlyInTheirWindows(string press, float meet, float secondsBefore, string fall, bool falls)
    {
        Play.Start("DribbleTraining");
        // BG scrolls 4 units a second, so acting secondsBefore early means stopping 4 ×
        // secondsBefore to the right of the meeting point. A jump 0.4 s early stops at -35.25 +
        // 1.6 = -33.65, and the hurdle then meets the player 0.4 s into the jump.
        Until(meet + 4 * secondsBefore);
        Play.Run(press + "\nwait 1.5");
        Assert.Equal(falls, Play.Printed(fall));
    }

    [Fact]
    public void AJumpTapInMidAirOrMidLaneChangeIsIgnoredSoThePlayerEndsInALane()
    {
        Play.Start("DribbleTraining");
        Play.Run("wait 0.5\n" + Jump + "\n" + Jump + "\nwait 1.5");  // the taps are one frame apart
        Assert.Equal(-2.3f, PlayerY, 2);
        Play.Run(Jump + "\nwait 0.5");
        Assert.True(PlayerY > -1);                                    // and a later tap jumps again
        Play.Run("wait 0.5\n" + Up + "\nwait 0.1\n" + Jump + "\nwait 1.5"); // a tap during a lane change
        Assert.Equal(2f, PlayerY, 2);
    }

    [Fact]
    public void EachStopGoesOnOnlyOnItsOwnInputInTheOrderCounted()
    {
        Play.Start("DribbleTrainingCourse");
        Play.Run("wait 0.5\nclick 开始按钮\nwait 2");
        string[] right = { Up, Down, Slide, Jump };
        // Each stop's wrong inputs are the other three, less Up at the Slide and Jump stops.
        string[][] wrong = { new[] { Down, Slide, Jump }, new[] { Up, Slide, Jump }, new[] { Down, Jump }, new[] { Down, Slide } };
        for (int stop = 0; stop < 4; stop++)
        {
            float x = BgX;
            foreach (string input in wrong[stop]) { Play.Run(input + "\nwait 1.2"); }
            // Wrong inputs leave BG where it was; the right one moves it more than 4 units within
            // 2.5 s.
            Assert.Equal(x, BgX);
            Play.Run(right[stop] + "\nwait 2.5");
            Assert.True(BgX < x - 4);
        }
        Assert.False(Play.Printed("摔倒"));
    }

    [Fact]
    public void TheBarAsksForTheFinishLineOnceAt09()
    {
        Play.Start("DribbleTraining");
        Until(-30);
        Assert.InRange(BarWidth, 179, 182);           // 0.06 a second: 0.45 of 400 after 7.5 s of running
        // BG passes -60 after 15 s of running, when the bar reaches 0.9; the finish line is hidden
        // just before that point and shown just after.
        Until(-59.8f);
        Assert.False(Play.Active("BG/终点"));
        Until(-60.2f);
        float x = GameObject.Find("BG/终点").transform.position.x;
        Assert.InRange(x, 9.5f, 9.9f);                // just right of the screen's edge (8.89)
        Play.Run("wait 1");
        Assert.InRange(GameObject.Find("BG/终点").transform.position.x, x - 4.1f, x - 3.9f);
    }

    [Fact]
    public void BackgroundAndBarStandWhileStoppedOrTripped()
    {
        Play.Start("DribbleTrainingCourse");
        Play.Run("wait 0.1");
        float bar = BarWidth;
        Play.Run("wait 2");
        // Before the start button is clicked the course stands: BG stays at 0 and the bar keeps
        // its width.
        Assert.Equal(0f, BgX);
        Assert.Equal(bar, BarWidth);

        Play.Start("DribbleTraining");
        Until(-11.2f);                                   // the first obstacle meets the player at -11.25
        Play.Run("wait 0.1");
        Assert.True(Play.Printed("撞到了"));
        float x = BgX;
        bar = BarWidth;
        // After a trip, BG and the bar stand for at least 0.8 s and are running again by 1.3 s.
        Play.Run("wait 0.8");
        Assert.Equal(x, BgX);
        Assert.Equal(bar, BarWidth);
        Play.Run("wait 0.5");
        Assert.True(BgX < x && BarWidth > bar);
    }
}
