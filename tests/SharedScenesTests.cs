/*
 * Checks the parts every scene of the host shares: the loading scene between scenes, the game-over
 * comic and its PlayTimes count, and the exit dialog opened by Escape. It also covers the sound
 * buttons, whose mute persists in prefs, and analytics start-up. StartComicScene registers a scene
 * holding only a camera and the game-end part, so the comic runs without any mini-game.
 */
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>The host's shared scenes: loading, the game-over comic, the exit dialog, sound buttons, analytics.</summary>
public class SharedScenesTests
{
    [Fact]
    public void GoingToAScenePassesThroughSceneLoadingAndArrives()
    {
        Play.Start("关卡选择");
        Assert.Equal("关卡选择", Play.Scene);
        int loading = Engine.Lines.FindIndex(l => l.EndsWith("Scene: SceneLoading"));
        int arrived = Engine.Lines.FindIndex(l => l.EndsWith("Scene: 关卡选择"));
        Assert.True(loading > 0 && arrived > loading);
        // The whole load, through SceneLoading, takes 1.6 to 2 s of real time.
        Assert.InRange(Engine.RealTime, 1.6, 2);
    }

    /// <summary>A scene holding only what every mini-game scene shares.</summary>
    private static void StartComicScene()
    {
        Play.Start();
        Engine.RegisterScene("ComicOnly", () => { Build.MainCamera(); Scenes.GameEndPart("ComicOnly"); });
        Game.Go("ComicOnly");
    }

    [Fact]
    public void TheGameOverComicPlaysItsVoicesAndGoesToTheLevelSelect()
    {
        StartComicScene();
        // The message's first value names the comic that opens, as 小漫画_画面2(Clone).
        MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", new MessageEntity(null, "小漫画_画面2"));
        Play.Run("wait 0.1");
        Assert.True(Play.Printed("Umeng: StartLevel ComicOnly"));
        Assert.Equal("足球课与夏令营", Play.TextOf("小漫画_画面2(Clone)/小漫画_画面2"));
        Assert.True(Play.Printed("Audio: 为了培养优秀的足球运动员"));
        // The left panel shows by 2.6 s, the right one only after 4.6 s, and the level select
        // loads by 8.6 s.
        Play.Run("wait 2.5");
        Assert.True(Play.Active("小漫画_画面2(Clone)/左"));
        Assert.False(Play.Active("小漫画_画面2(Clone)/右"));
        Play.Run("wait 2");
        Assert.True(Play.Active("小漫画_画面2(Clone)/右"));
        Assert.True(Play.Printed("Audio: 足球夏令营也是"));
        Play.Run("wait 4");
        Assert.Equal("关卡选择", Play.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayTimes"));
    }

    [Fact]
    public void TheSkipButtonLeavesAtOnceAndPlayTimesStopsAtFour()
    {
        StartComicScene();
        // Starting at 3, two skipped comics leave the count at 4, where it stops.
        PlayerPrefs.SetInt("PlayTimes", 3);
        for (int i = 0; i < 2; i++)
        {
            MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", new MessageEntity(null, "小漫画_画面5"));
            Play.Run("wait 0.1\nclick 小漫画_画面5(Clone)/跳过\nwait 2");
            Assert.Equal("关卡选择", Play.Scene);
            Game.Go("ComicOnly");
        }
        Assert.Equal(4, PlayerPrefs.GetInt("PlayTimes"));
    }

    [Fact]
    public void EscapePausesAndTheExitDialogOffersAnotherGame()
    {
        Play.Start("关卡选择");
        Play.Run("key Escape");
        Assert.Equal(0, Time.timeScale);
        // Escape pauses with timeScale 0 and shows an icon whose sprite name starts with 更多游戏.
        Assert.StartsWith("更多游戏", GameObject.Find("游戏图标").GetComponent<UnityEngine.UI.Image>().sprite.name);
        string icon = GameObject.Find("游戏图标").GetComponent<UnityEngine.UI.Image>().sprite.name;
        Play.Run("click 前往");
        // The opened address ends with the icon's sprite name past its four-character prefix.
        Assert.True(Play.Printed("Application.OpenURL market://details?id=com.example.moregame" + icon.Substring(4)));
        Play.Run("click 关闭");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Active("objExitUI"));
        Play.Run("key Escape\nclick 退出");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void EscapeDoesNothingWhileLoading()
    {
        Play.Start();
        // Escape during SceneLoading opens nothing and leaves time running.
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("关卡选择");
        Play.Run("wait 0.1\nkey Escape");
        Assert.Equal("SceneLoading", Play.Scene);
        Assert.False(Play.Active("objExitUI"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MutedMusicAndVoicesAreReadBackAtTheNextStart()
    {
        string prefs = Play.TempPrefs();
        // The same prefs file serves both starts, so the mute set in the first is read back by the
        // second.
        Play.Start(null, prefs);
        Play.Run("click 音乐\nclick 语音");
        VoiceManager.Instance.PlayVoices("定制属于自己的队服");
        Assert.True(Play.Printed("Audio: 定制属于自己的队服 muted"));
        Play.Start(null, prefs);
        Assert.True(Singleton<AudioManager>.Instance.IsMuteBGM());
        Singleton<AudioManager>.Instance.PlayBGM("找字BGM");
        Assert.True(Play.Printed("Audio: 找字BGM volume 0"));
        VoiceManager.Instance.PlayVoices("定制属于自己的队服");
        Assert.True(Play.Printed("Audio: 定制属于自己的队服 muted"));
        Play.Run("click 音乐\nclick 语音");
        // Unmuting the music restores a BGM volume of 0.4.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("BGMVolume"));
        VoiceManager.Instance.PlayVoices("定制属于自己的队服");
        Assert.True(Play.Printed("Audio: 定制属于自己的队服 volume 1"));
        File.Delete(prefs);
    }

    [Fact]
    public void AnalyticsStartsOnceAcrossSceneLoads()
    {
        Play.Start("关卡选择");
        Game.Go("游戏入口");
        // Starting at 关卡选择 and then going to 游戏入口 still logs the analytics start only once.
        Assert.Equal(1, Play.Count("Umeng: StartWithAppKeyAndChannelId"));
    }
}
