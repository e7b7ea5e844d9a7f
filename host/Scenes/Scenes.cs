// Scene builders: the engine files are not written; the host builds each scene's objects in code,
// with the names, tags, colliders and serialized fields the scripts look up.
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// These are declared with no body here, so each call in RegisterAll does nothing unless
        /// another part of Scenes implements the method and registers its scene there.
        /// </summary>
        static partial void RegisterAimedShot();
        static partial void RegisterCustomGowns();
        static partial void RegisterDribbleTraining();
        static partial void RegisterModifications();

        /// <summary>
        /// Maps each scene name to its builder; Engine.LoadNow looks up exactly these keys, so a
        /// name the game loads must match one of them. 关卡选择 holds only a camera.
        /// </summary>
        public static void RegisterAll()
        {
            Engine.RegisterScene("游戏入口", Entry);
            Engine.RegisterScene("关卡选择", () => MainCamera());
            Engine.RegisterScene("SceneLoading", Loading);
            RegisterAimedShot();
            RegisterCustomGowns();
            RegisterDribbleTraining();
            RegisterModifications();
        }

        /// <summary>The entry scene: the kept services, the exit dialog and the sound buttons.</summary>
        private static void Entry()
        {
            MainCamera();
            Obj("AudioManager").AddComponent<AudioManager>();
            Obj("VoiceManager").AddComponent<VoiceManager>();
            // umengId and channelName are set in code, because no scene file supplies them.
            UI_Umeng umeng = Obj("UI_Umeng").AddComponent<UI_Umeng>();
            umeng.umengId = "host-app-key";
            umeng.channelName = "host";

            GameObject exitCanvas = Canvas("ExitCanvas");
            UI_ExitGame exit = exitCanvas.AddComponent<UI_ExitGame>();
            // The full-screen dialog starts hidden and becomes UI_ExitGame's objExitUI; the
            // titles, icon and buttons below are built as its children, so they show and hide with
            // it.
            GameObject dialog = Hide(Img("objExitUI", exitCanvas.transform, 0, 0, 1920, 1080, Blank("退出背景")).gameObject);
            exit.objExitUI = dialog;
            Set(exit, "_imgs", new[] { Img("退出标题", dialog.transform, 0, 300), Img("退出按钮", dialog.transform, 0, -300) });
            Set(exit, "_gameIcon", Img("游戏图标", dialog.transform, 0, 0, 200, 200));
            // 前往 is only given to UI_ExitGame as _btnGo, with no listener here, while 关闭 and 退出
            // are wired straight to Close and ExitGame.
            Set(exit, "_btnGo", Btn("前往", dialog.transform, 0, -150));
            Btn("关闭", dialog.transform, 400, 300, exit.Close);
            Btn("退出", dialog.transform, 200, -300, exit.ExitGame);

            GameObject canvas = Canvas("Canvas");
            Btn("音乐", canvas.transform, -200, 0, () => Singleton<AudioManager>.Instance.OnClickBGM());
            Btn("音效", canvas.transform, 0, 0, () => Singleton<AudioManager>.Instance.OnClickEffect());
            // The order matters: AudioManager toggles the voice mute first, then HandVoiceMute
            // reads the new state, so swapping the two calls would pass the old state to
            // VoiceManager.
            Btn("语音", canvas.transform, 200, 0, () =>
            {
                Singleton<AudioManager>.Instance.OnClickVoice();
                HandVoiceMute();
            });
            // AtStart runs HandVoiceMute once at start, so VoiceManager gets AudioManager's mute
            // state before any button is pressed.
            Obj("语音状态").AddComponent<AtStart>().Action = HandVoiceMute;
        }

        /// <summary>The 语音 button's second event: VoiceManager, which plays every voice line, takes the mute state.</summary>
        private static void HandVoiceMute()
        {
            VoiceManager.Instance.ChangeVoiceMuteState(Singleton<AudioManager>.Instance.IsMuteVoice());
        }

        /// <summary>
        /// The loading scene holds a SceneLoadingCtrl whose _bone is an inactive DragonBones
        /// armature built with the Jump clip and 0.8f.
        /// </summary>
        private static void Loading()
        {
            MainCamera();
            SceneLoadingCtrl ctrl = Obj("SceneLoadingCtrl").AddComponent<SceneLoadingCtrl>();
            UnityArmatureComponent bone = Armature("Loading", ctrl.transform, ("Jump", 0.8f));
            bone.gameObject.SetActive(false);
            Set(ctrl, "_bone", bone);
        }

        /// <summary>
        /// What every mini-game scene holds: GameEnd with the five comic prefabs, and the start-level
        /// report. The finish-level report goes under the scene's finish panel (EndLevel).
        /// </summary>
        public static GameEnd GameEndPart(string levelName)
        {
            // The report is built first, and levelName is set while the builder runs, so it is in
            // place before the scene wakes; Engine sends no Awake during a build.
            Obj("UI_UmentStartLevel").AddComponent<UI_UmentStartLevel>().levelName = levelName;
            Transform prefabs = Prefabs();
            prefabs.gameObject.name = "ComicPrefabs";
            GameObject[] comics = new GameObject[5];
            // This builds five comics, 小漫画_画面1 to 小漫画_画面5. Indexes 0, 2 and 4 (pictures 1, 3 and
            // 5) get Step on the right side, and the others get newAnimation.
            for (int i = 0; i < 5; i++) { comics[i] = Comic("小漫画_画面" + (i + 1), prefabs, i % 2 == 0 ? "Step" : "newAnimation"); }
            GameObject canvas = Canvas("GameEndCanvas", false);
            GameEnd end = canvas.AddComponent<GameEnd>();
            end.prefAnimations = comics;
            end.colors = new[] { new Color(1, 0.8f, 0.6f), new Color(0.7f, 0.9f, 1), new Color(0.8f, 1, 0.7f) };
            end.BtnColors = new[] { new Color(1, 0.6f, 0.2f), new Color(0.3f, 0.7f, 1) };
            // The voice list is empty, so GameEnd gets no voice names.
            end.Voices = new string[0];
            return end;
        }

        /// <summary>The finish-level report, under the scene's finish panel so it starts when that shows.</summary>
        public static UI_UmengEndLevel EndLevel(Transform panel, string levelName)
        {
            UI_UmengEndLevel end = Ui("UI_UmengEndLevel", panel).AddComponent<UI_UmengEndLevel>();
            end.levelName = levelName;
            return end;
        }

        /// <summary>
        /// Builds one 1920x1080 comic page with Game_Animations: background and frame images, two
        /// inactive armature sides at x = -450 and 450, a hidden title and a skip button. Set also
        /// stores key under anim's field "name".
        /// </summary>
        private static GameObject Comic(string key, Transform parent, string rightAnimation)
        {
            GameObject comic = Ui(key, parent, 0, 0, 1920, 1080);
            Game_Animations anim = comic.AddComponent<Game_Animations>();
            Image back = Img("背景", comic.transform, 0, 0, 1920, 1080, Blank("漫画背景"));
            Image frame = Img("边框", comic.transform, 0, 0, 1800, 1000, Blank("漫画边框"));
            anim.imgs = new[] { back, frame };
            anim.animationLeft = Side("左", comic.transform, -450, ("Step", 2f));
            anim.animationRight = Side("右", comic.transform, 450, (rightAnimation, 2f));
            Set(anim, "name", key);
            Text title = Txt(key, comic.transform, 0, 450);
            title.gameObject.SetActive(false);
            Set(anim, "_txtTitle", title);
            Set(anim, "_btnSkip", Btn("跳过", comic.transform, 800, -450));
            return comic;
        }

        /// <summary>
        /// Returns a UnityEngine.Animation added beside the armature, not the armature itself,
        /// since animationLeft and animationRight take that type; the armature's object starts
        /// inactive.
        /// </summary>
        private static UnityEngine.Animation Side(string name, Transform parent, float x, (string, float) clip)
        {
            UnityArmatureComponent armature = Armature(name, parent, clip);
            armature.transform.localPosition = new Vector3(x, 0, 0);
            armature.gameObject.SetActive(false);
            return armature.gameObject.AddComponent<UnityEngine.Animation>();
        }
    }
}
