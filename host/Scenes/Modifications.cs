// The find-the-wrong-character game: `汉字找茬` (mini game) and `老师批改作业` (three guided levels),
// with what ModificationsManager, ModificationsUI, ModificationsPause, ModificationsReciprocal,
// ModificationsHand, ModificationsCharacters and MddificationsNorPro look up.
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void RegisterModifications()
        {
            Engine.RegisterScene("汉字找茬", () => Modifications("汉字找茬", false));
            Engine.RegisterScene("老师批改作业", () => Modifications("老师批改作业", true));
        }

        /// <summary>A see-through image: the scripts fade these in.</summary>
        private static Image Faded(Image img)
        {
            img.color = new Color(1, 1, 1, 0);
            return img;
        }

        /// <summary>
        /// Creation order is Start order: the manager (a root before the canvas) starts before
        /// ModificationsUI, whose Start calls the manager's Tips with the _ui the manager found.
        /// </summary>
        private static void Modifications(string levelName, bool isLevel)
        {
            MainCamera();
            ModificationsManager manager = Obj("ModificationsManager").AddComponent<ModificationsManager>();
            manager.IsLevel = isLevel;
            manager.TianZi = Blank("田字格", 120, 120);
            Set(manager, "_redCircle", Blank("红圈", 120, 120));
            Hide(Obj("胜利特效", manager.transform)).AddComponent<ParticleSystem>();
            foreach (string ribbon in new[] { "字体正确彩带", "字体错误彩带" })
            {
                GameObject p = Obj(ribbon, null, 0, -20);
                p.AddComponent<ParticleSystem>().playOnAwake = false;
                p.AddComponent<Renderer>();
            }

            // The grid item: background (田字格 in the mini game), child 0 the character, child 1 the
            // red circle that fills when a wrong one is found.
            Transform prefabs = Prefabs();
            Image item = Faded(Img("字", prefabs, 0, 0, 120, 120, Blank("作业格", 120, 120)));
            item.gameObject.AddComponent<Button>();
            Faded(Img("汉字", item.transform, 0, 0, 100, 100));
            Image circle = Img("红圈", item.transform, 0, 0, 120, 120, Blank("红圈", 120, 120));
            circle.fillAmount = 0;
            Set(item.gameObject.AddComponent<ModificationsCharacters>(), "_redCircle", circle);
            Set(manager, "_fontItem", item.gameObject);

            GameObject canvas = Canvas("Canvas");
            Transform c = canvas.transform;
            ModificationsUI ui = canvas.AddComponent<ModificationsUI>();
            ui.IsMiniGame = !isLevel;
            Img("背景", c, 0, 0, 1920, 1080, Blank("背景", 1920, 1080)).raycastTarget = false;

            // The four grids (15, 18, 20, 24 characters) under one object the pause menu hides.
            GameObject grids = Ui("字格", c, 0, -40, 1400, 800);
            Transform[] parents = new Transform[4];
            int[] sizes = { 15, 18, 20, 24 };
            for (int i = 0; i < 4; i++)
            {
                parents[i] = Ui("Grid" + sizes[i], grids.transform, 0, 0, 1400, 800).transform;
                if (i > 0) { Hide(parents[i].gameObject); }
            }
            Set(manager, "_fontParent", parents);

            Set(ui, "_levelUI", Txt("关卡", c, -700, 460));
            Set(ui, "_timeUI", Txt("时间", c, 0, 400));

            // The time bar: its sprite is cut from its texture; digits [0] 0.01 s .. [3] 10 s.
            Image bar = Img("进度条", c, 0, 460, 600, 40, Blank("进度条", 600, 40));
            MddificationsNorPro norPro = bar.gameObject.AddComponent<MddificationsNorPro>();
            Set(norPro, "_img", bar);
            Text[] digits = new Text[4];
            for (int i = 0; i < 4; i++) { digits[i] = Txt("计时" + i, bar.transform, 420 - i * 40, 0, "0"); }
            Set(norPro, "_timeUI", digits);

            GameObject lives = Ui("机会", c, 700, 460, 300, 80);
            for (int i = 0; i < 3; i++) { Img("命" + (i + 1), lives.transform, -90 + i * 90, 0, 80, 80, Blank("红心", 80, 80)); }
            Set(ui, "_chance", lives);

            // The teacher walks in on a mistake: armature "3" then "Static".
            GameObject teacher = Ui("老师", c, 800, -300, 400, 600);
            UnityArmatureComponent bones = Armature("老师骨骼", teacher.transform, ("3", 4f), ("Static", 1f));
            bones.gameObject.AddComponent<UnityUGUIDisplay>();
            Set(ui, "_player", (RectTransform)teacher.transform);

            // The hand of the guided first level: the manager puts it on the wrong character.
            GameObject handMask = Hide(Img("引导遮罩", c, 0, 0, 1920, 1080, Blank("引导遮罩")).gameObject);
            GameObject hand = Hide(Obj("引导手", c, 40, -40));
            Sprite(hand, "手");
            Set(hand.AddComponent<ModificationsHand>(), "_maskBJ", handMask);
            Set(manager, "_tips", hand);

            // The hint card: its child images (the third is the character to look for) and the count.
            Image card = Img("提示卡", c, 0, 0, 900, 600, Blank("提示卡", 900, 600));
            card.gameObject.AddComponent<Button>().interactable = false;
            foreach (string part in new[] { "提示标题", "放大镜", "提示字" }) { Faded(Img(part, card.transform, 0, 0, 200, 200)); }
            Text count = Txt("错字数量", card.transform, 0, -200);
            count.color = new Color(1, 1, 1, 0);
            Set(ui, "_tips", card.gameObject);

            // The 3-2-1: backdrop first, then the number ([0] is "GO").
            GameObject countdown = Ui("倒计时", c, 0, 0, 1920, 1080);
            Hide(Img("倒计时背景", countdown.transform, 0, 0, 1920, 1080, Blank("倒计时背景")).gameObject);
            Image number = Faded(Img("倒数", countdown.transform, 0, 0, 200, 200));
            Set(number.gameObject.AddComponent<ModificationsReciprocal>(), "_recs",
                new[] { Blank("GO", 300, 200), Blank("倒数1", 200, 200), Blank("倒数2", 200, 200), Blank("倒数3", 200, 200) });
            Set(manager, "_reciprocal", number.gameObject);

            // Pause: the button slides up with its object, the backdrop dims, the menu slides in.
            GameObject pause = Ui("暂停", c, 0, 0, 1920, 1080);
            Btn("暂停按钮", pause.transform, -860, 460, null, 100, 100);
            ModificationsPause pauseUi = pause.AddComponent<ModificationsPause>();
            Image dim = Faded(Img("暂停遮罩", c, 0, 0, 1920, 1080, Blank("暂停遮罩")));
            Hide(dim.gameObject);
            Image menu = Img("暂停菜单", c, -2000, 0, 800, 600, Blank("暂停菜单", 800, 600));
            Set(pauseUi, "_images", new[] { dim, menu });
            Set(pauseUi, "_continuebtn", Btn("继续", menu.transform, 0, 80));
            Set(pauseUi, "_returnbtn", Btn("返回", menu.transform, 0, -80));
            Set(pauseUi, "_modi", grids);
            Set(ui, "_pause", pauseUi);

            // The next panel: its animation drops in from above, the buttons rise from below.
            GameObject next = Hide(Ui("过关", c, 0, 0, 1920, 1080));
            Set(ui, "_nextDB", (RectTransform)Ui("过关动画", next.transform, 0, 500, 600, 400).transform);
            GameObject nextButtons = Ui("过关按钮组", next.transform, 0, -500, 800, 200);
            Set(ui, "_nextBtn", Btn("下一关", nextButtons.transform, 150, 0));
            Button nextExit = Btn("过关返回", nextButtons.transform, -150, 0);
            EndLevel(next.transform, levelName);

            GameObject again = Hide(Img("再来", c, 0, -1000, 1000, 700, Blank("失败", 1000, 700)).gameObject);
            GameObject againButtons = Ui("再来按钮组", again.transform, 0, -600, 800, 200);
            Set(ui, "_againBtn", Btn("再来一次", againButtons.transform, 150, 0));
            Button againExit = Btn("失败返回", againButtons.transform, -150, 0);
            Set(ui, "_againUI", again);
            Set(ui, "_exitBtns", new[] { nextExit, againExit });

            Set(ui, "_mask", Img("遮罩", c, 0, 0, 1920, 1080, Blank("遮罩")).gameObject);
            GameEndPart(levelName);
        }
    }
}
