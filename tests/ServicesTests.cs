/*
 * Exercises the shared services outside any mini-game: the pooled sound-effect manager, the voice
 * sequence, the delayed-action helper and the message centre. It also covers the native-ad
 * throttle, the self-removing particle and effect components, and the DragonBones UGUI display.
 * Each test calls a service directly and advances time with wait scripts, so any timer the service
 * starts runs against that clock.
 */
using DragonBones;
using Obvivan.SuperPlaftormer2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shared services and clean-up parts, on objects made as a scene would hold them.</summary>
public class ServicesTests
{
    [Fact]
    public void AFinishedEffectReturnsItsObjectToThePool()
    {
        Play.Start();
        // The one-shot ends between 0.5 s and 1.1 s in; its slot is then inactive and free for
        // reuse.
        AudioSource first = Singleton<AudioManager>.Instance.PlayEffect("按钮");
        Play.Run("wait 0.5");
        Assert.True(first.gameObject.activeSelf);
        Play.Run("wait 0.6");
        Assert.False(first.gameObject.activeSelf);
        AudioSource second = Singleton<AudioManager>.Instance.PlayEffect("go");
        Assert.Same(first.gameObject, second.gameObject);
        // The reused slot takes the new effect's name.
        Assert.Equal("go", second.gameObject.name);
    }

    [Fact]
    public void StopAllEffectAndVoiceFreesLoopingEffects()
    {
        Play.Start();
        AudioSource spray = Singleton<AudioManager>.Instance.PlayEffect("喷漆", true);
        Play.Run("wait 2");
        Assert.True(spray.gameObject.activeSelf);
        Singleton<AudioManager>.Instance.StopAllEffectAndVoice();
        Assert.False(spray.gameObject.activeSelf);
        // Once freed, the loop is not playing, whatever StopEffect returns.
        Assert.False(Singleton<AudioManager>.Instance.StopEffect("喷漆") && spray.isPlaying);
    }

    [Fact]
    public void AnEarlyStoppedEffectsTimerLeavesTheReusedSlotPlaying()
    {
        Play.Start();
        AudioManager audio = Singleton<AudioManager>.Instance;
        AudioSource click = audio.PlayEffect("按钮");
        Play.Run("wait 0.5");
        // Stopped at 0.5 s, the click's slot is handed to the looping spray while the click's own
        // end timer may still be pending.
        audio.StopEffect("按钮");
        AudioSource spray = audio.PlayEffect("喷漆", true);
        Assert.Same(click, spray);
        Play.Run("wait 1");
        // At 1.5 s, past where the click would have ended, the spray is still active: the stale
        // timer does not free it.
        Assert.True(spray.gameObject.activeSelf);
        audio.StopEffect("喷漆");
        Play.Run("wait 0.2");
        Assert.Same(click, audio.PlayEffect("按钮"));
        Play.Run("wait 0.5");
        audio.StopEffect("按钮");
        // The same holds when the click reuses its own slot.
        audio.PlayEffect("按钮");
        Play.Run("wait 0.6");
        Assert.True(click.gameObject.activeSelf);
    }

    [Fact]
    public void StopEffectStopsThePlayingLoopNotAFinishedSlotOfTheSameName()
    {
        Play.Start();
        AudioManager audio = Singleton<AudioManager>.Instance;
        // A one-shot and a loop share the name, and after 2 s StopEffect must still find and stop
        // the loop.
        audio.PlayEffect("喷漆");
        AudioSource loop = audio.PlayEffect("喷漆", true);
        Play.Run("wait 2");
        Assert.True(audio.StopEffect("喷漆"));
        Assert.False(loop.gameObject.activeSelf || loop.isPlaying);
    }

    [Fact]
    public void AVoiceSequenceSetsIsFinishEffectAfterItsLastLine()
    {
        Play.Start();
        VoiceManager.Instance.PlayVoices(new[] { "足球是一项团体运动，除了个人技术外团队配合也十分重要。", "三对三、小型足球、室内足球比赛都是锻炼团队配合的方法。" });
        Play.Run("wait 1.5");
        Assert.False(VoiceManager.Instance.IsFinishEffect);
        Assert.True(Play.Printed("Audio: 三对三"));
        Play.Run("wait 1");
        Assert.True(VoiceManager.Instance.IsFinishEffect);
    }

    [Fact]
    public void ADelayedActionRunsAfterItsTimeInScaledTime()
    {
        Play.Start();
        int runs = 0;
        // The action needs 0.5 s of scaled time. After 0.4 s have passed, the second at timeScale
        // 0 adds none, and the action runs within the next 0.2 s.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () => runs++);
        Play.Run("wait 0.4");
        Assert.Equal(0, runs);
        Time.timeScale = 0;
        Play.Run("wait 1");
        Assert.Equal(0, runs);
        Time.timeScale = 1;
        Play.Run("wait 0.2");
        Assert.Equal(1, runs);
    }

    [Fact]
    public void AMessageReachesItsListenerUntilRemoved()
    {
        object got = null;
        // The second constructor argument arrives as Value[0].
        System.Action<MessageEntity> listener = me => got = me.Value[0];
        MessageCenter.AddMsgListener("TEST_MSG", listener);
        MessageCenter.DispatchMessage("TEST_MSG", new MessageEntity(null, "first"));
        Assert.Equal("first", got);
        MessageCenter.RemoveMsgListener("TEST_MSG", listener);
        MessageCenter.DispatchMessage("TEST_MSG", new MessageEntity(null, "second"));
        Assert.Equal("first", got);
    }

    [Fact]
    public void ASecondNativeAdWithinSixtySecondsIsNotShown()
    {
        Play.Start();
        Singleton<UI_ShowAd>.Instance.LoadNShow();
        Play.Run("wait 0.1");
        Assert.Equal(1, Play.Count("ShowMyNativeAd"));
        // Within 60 s of the first call, the second loads another ad but shows none.
        Singleton<UI_ShowAd>.Instance.LoadNShow(true);
        Play.Run("wait 0.1");
        Assert.Equal(2, Play.Count("LoadMyNativeAd"));
        Assert.Equal(1, Play.Count("ShowMyNativeAd"));
        Singleton<UI_ShowAd>.Instance.HideNative();
        Assert.True(Play.Printed("HideAllAds"));
    }

    [Fact]
    public void FinishedOrUnseenParticlesAndEffectsRemoveThemselves()
    {
        Play.Start();
        GameObject burst = new GameObject("burst");
        burst.AddComponent<ParticleSystem>().duration = 0.5f;
        burst.AddComponent<ASDesPS>();
        GameObject smoke = new GameObject("smoke");
        smoke.AddComponent<ParticleSystem>().loop = true;
        smoke.AddComponent<SpriteRenderer>();
        smoke.AddComponent<DestroyFinishedParticles>();
        GameObject dust = new GameObject("dust");
        dust.AddComponent<AimedShotDust>();
        GameObject plusOne = new GameObject("plusone");
        plusOne.AddComponent<AimedShotPlusOne>();
        Play.Run("wait 0.3");
        // Destroyed Unity objects test false, so this checks that all four still exist.
        Assert.True(burst && smoke && dust && plusOne);
        Assert.InRange(plusOne.transform.position.y, 0.5f, 0.7f);
        // Moved off screen, the looping smoke removes itself; by then the burst has passed its 0.5
        // s duration.
        smoke.transform.position = new Vector3(20, 0, 0);
        Play.Run("wait 0.3");
        Assert.False(burst || smoke);
        Assert.True(dust && plusOne);
        // The dust and the plus-one outlast 0.6 s and are gone by 1.1 s; the plus-one rises to
        // about 0.6 in its first 0.3 s.
        Play.Run("wait 0.5");
        Assert.False(dust || plusOne);
    }

    [Fact]
    public void UguiDisplayPushesItsMeshAndFallsBackToTheMaterialTexture()
    {
        Play.Start();
        UnityUGUIDisplay display = new GameObject("display").AddComponent<UnityUGUIDisplay>();
        Texture2D atlas = new Texture2D(8, 8);
        display.material = new Material { mainTexture = atlas };
        // With no texture of its own the display shows the material's; its own texture takes
        // precedence once set.
        Assert.Same(atlas, display.mainTexture);
        Texture2D own = new Texture2D(4, 4);
        display.texture = own;
        Assert.Same(own, display.mainTexture);
        display.sharedMesh = new Mesh();
        Play.Run("wait 0.1");
        Assert.Same(display.sharedMesh, display.canvasRenderer.LastMesh);
        int sets = display.canvasRenderer.MeshSets;
        // Even while culled, a material change pushes the mesh once more in the next frame.
        display.canvasRenderer.cull = true;
        display.SetMaterialDirty();
        Play.Run("wait 0.02");
        Assert.Equal(sets + 1, display.canvasRenderer.MeshSets);
    }
}
