// Scenes DribbleTraining and DribbleTrainingCourse: the course on "BG" scrolls left under "Player"
// (drag between two lanes, jump, slide); "Canvas" holds the buttons and hints; the progress bar
// brings in the finish line. The course (Course on) stops at four solid markers, one per input.
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    public static partial class Scenes
    {
        // The lanes' heights are the ones DribbleTrainingPlayer tweens to; the player stands at x -5.
        private const float DtTop = 2f, DtBottom = -2.3f, DtPlayerX = -5f;

        static partial void RegisterDribbleTraining()
        {
            Engine.RegisterScene("DribbleTraining", () => Dribble(false));
            Engine.RegisterScene("DribbleTrainingCourse", () => Dribble(true));
        }

        /// <summary>
        /// At 4 units a second an object at local x on BG starts touching the player after
        /// (x + 4.25) / 4 seconds of running (half widths 0.25 and 0.5).
        /// </summary>
        private static void Dribble(bool course)
        {
            MainCamera();
            string level = course ? "DribbleTrainingCourse" : "DribbleTraining";
            GameEndPart(level);

            GameObject bg = Obj("BG");
            Set(bg.AddComponent<DribbleTrainingBG>(), "_speed", 4f);
            if (course)
            {
                // Each stop: a solid marker in the player's lane, then what the right input avoids.
                DtBlock("教学点1", bg, 2, DtBottom, "obstacle", false);
                DtBlock("障碍1", bg, 5, DtBottom, "obstacle");
                DtBlock("教学点2", bg, 10, DtTop, "obstacle", false);
                DtBlock("障碍2", bg, 13, DtTop, "obstacle");
                DtBlock("教学点3", bg, 18, DtBottom, "slipobstacle", false);
                DtHigh(bg, 19);
                DtBlock("教学点4", bg, 25, DtBottom, "jumpobstacle", false);
                DtLow(bg, 26);
            }
            else
            {
                DtBlock("障碍1", bg, 7, DtBottom, "obstacle");
                DtBlock("障碍2", bg, 15, DtTop, "obstacle");
                DtBlock("障碍3", bg, 23, DtBottom, "obstacle");
                DtLow(bg, 31);
                DtHigh(bg, 39);
                DtBlock("障碍4", bg, 47, DtTop, "obstacle");
            }
            GameObject end = Obj("终点", bg.transform, 60, 0, "end");
            Sprite(end, "终点线", 1);
            Box(end, 0.5f, 10);
            Hide(end);

            GameObject player = Obj("Player", null, DtPlayerX, DtBottom);
            player.AddComponent<DribbleTrainingPlayer>().Course = course;
            Box(player, 1, 1.6f, false);
            Armature("球员", player.transform, ("Run", 0.6f), ("Jump", 0.9f), ("Slide", 0.9f), ("Hit", 1f), ("JumpHit", 1f));

            GameObject canvas = Canvas("Canvas");
            DribbleTrainingUI ui = canvas.AddComponent<DribbleTrainingUI>();
            ui.Course = course;
            Set(ui, "_player", player);
            Button slip = Btn("滑行按钮", canvas.transform, 500, -400);
            Button jump = Btn("跳跃按钮", canvas.transform, 750, -400);
            Set(ui, "_slip", slip);
            Set(ui, "_jump", jump);
            Text[] texts = { Txt("DT滑行", slip.transform), Txt("DT跳跃", jump.transform), null, null };
            GameObject hand = Hide(Img("手指", canvas.transform, 0, 0, 120, 120, Blank("手指")).gameObject);
            GameObject ring = Hide(Img("按钮光圈", canvas.transform, 620, -400, 520, 160, Blank("按钮光圈")).gameObject);
            ring.GetComponent<Image>().raycastTarget = false;
            Set(ui, "_tips", new[] { hand, ring });
            Button[] teaching = new Button[0];
            if (course)
            {
                // The jump and slide buttons show at the stops that ask for them.
                Hide(slip.gameObject);
                Hide(jump.gameObject);
                Transform panel = Img("开始面板", canvas.transform, 0, 0, 1920, 1080, Blank("开始面板")).transform;
                teaching = new[] { Btn("开始按钮", panel, 0, -200), Btn("跳过按钮", canvas.transform, 820, 460) };
                texts[2] = Txt("DT开始", teaching[0].transform);
                texts[3] = Txt("DT跳过", teaching[1].transform);
            }
            Set(ui, "_teachingbtn", teaching);
            Set(ui, "texts", System.Array.FindAll(texts, t => t != null));

            DribbleTrainingNormalProgress progress = Ui("进度条", canvas.transform, 0, 470, 400, 40).AddComponent<DribbleTrainingNormalProgress>();
            progress.MaxProgress = 1;
            // Units of progress a second of running: 0.9 (the finish line) after 15 s, or 9 s in the course.
            progress.Speed = course ? 0.1f : 0.06f;
            Set(progress, "_img", Img("进度", progress.transform, 0, 0, 400, 40, Blank("进度", 400, 40)));

            DribbleTrainingManager manager = Obj("DribbleTrainingManager").AddComponent<DribbleTrainingManager>();
            manager.Course = course;
            GameObject tip = Obj("拖动提示", Prefabs());
            Sprite(tip, "拖动提示", 5);
            Set(manager, "_Tips", tip);
            GameObject done = Hide(Ui("完成", canvas.transform, 0, 0, 1920, 1080));
            Set(manager, "_endDB", Armature("打招呼", done.transform, ("Greet", 2f)));
            EndLevel(done.transform, level);
        }

        private static GameObject DtBlock(string name, GameObject bg, float x, float y, string tag, bool trigger = true, float h = 1.2f)
        {
            GameObject go = Obj(name, bg.transform, x, y, tag);
            Sprite(go, name, 1);
            Box(go, trigger ? 0.5f : 0.4f, h, trigger);
            return go;
        }

        /// <summary>A high bar to slide under: it meets the top of a player in the bottom lane.</summary>
        private static void DtHigh(GameObject bg, float x) { DtBlock("高栏", bg, x, DtBottom + 0.4f, "slipobstacle", true, 0.6f); }

        /// <summary>A low hurdle to jump: it meets the bottom of a player in the bottom lane.</summary>
        private static void DtLow(GameObject bg, float x) { DtBlock("低栏", bg, x, DtBottom - 0.4f, "jumpobstacle", true, 0.8f); }
    }
}
