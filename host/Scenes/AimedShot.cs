// Scenes AimedShot 1 (free mode) and AimedShot (story mode): the player and the sight, ten levels of
// target slots with each level's own objects, the tutorial, the counter, timer markers and panels,
// built with the names, children order, tags, colliders and serialized fields the scripts look up.
using DragonBones;
using Obvivan.SuperPlaftormer2D;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void RegisterAimedShot()
        {
            Engine.RegisterScene("AimedShot 1", () => AimedShot("AimedShot 1", false));
            Engine.RegisterScene("AimedShot", () => AimedShot("AimedShot", true));
        }

        // Each level's enemy slots (x, y pairs, world units). Level 7 (the tanker) needs seven: five
        // hold its fixed enemies and two take the enemies spawned once it falls. Level 9 has none.
        private static readonly float[][] ShotSlots =
        {
            new[] { -5f, 2f, -2f, 0f, 2f, 1.5f, 5f, -0.5f },
            new[] { -5.5f, 1.5f, -1.5f, 2.5f, 2f, 0.5f, 5.5f, 2f },
            new[] { -5f, 1.5f, -2f, 0f, 2f, 0f, 5f, 1.5f, 0f, 2.5f },
            new[] { -6f, 2f, -3f, 0.5f, 3f, 0.5f, 6f, 2f, -4.5f, -1f, 4.5f, -1f },
            new[] { -7f, 1f, -2.5f, 0f, 2.5f, 0f, 7f, 1f, 0f, 1.8f, -4.5f, 2f },
            new[] { -6f, 2f, -3f, 0f, 3f, 0f, 6f, 2f, -4.5f, -1f, 4.5f, -1f },
            new[] { -6f, 1.5f, -3f, 0f, 3f, 0f, 6f, 1.5f, -4.5f, -1f },
            new[] { -6.5f, 1.5f, -4f, -0.5f, -2f, 1f, 0f, -0.5f, 2f, 1f, 4f, -0.5f, 6.5f, 1.5f },
            new[] { -6f, 2f, -3f, 0.5f, 3f, 0.5f, 6f, 2f, -4.5f, -1f, 4.5f, -1f },
            new float[0],
        };

        private static void AimedShot(string scene, bool story)
        {
            MainCamera();
            GameEndPart(scene);
            Transform prefabs = Prefabs();
            prefabs.gameObject.name = "AimedShotPrefabs";

            // Prefabs: dust, plus-one, the timer marker (child 1 holds the bar), the ball and the
            // sight, the enemy, the boss's bomb and its blast.
            GameObject dust = Effect("灰尘", prefabs);
            GameObject ballDust = Effect("粉尘", prefabs);
            GameObject plusOne = Obj("加一", prefabs);
            Sprite(plusOne, "加一", 20);
            plusOne.AddComponent<AimedShotPlusOne>();

            GameObject marker = Ui("血条", prefabs, 0, 0, 120, 16);
            Img("底", marker.transform, 0, 0, 120, 16, Blank("血条底", 120, 16)).raycastTarget = false;
            Image bar = Img("进度", marker.transform, 0, 0, 120, 16, Blank("血条绿", 120, 16));
            bar.raycastTarget = false;
            AimedShotNormalProgress progress = bar.gameObject.AddComponent<AimedShotNormalProgress>();
            progress.MaxProgress = 30;
            Set(progress, "_img", bar);
            Set(progress, "_sprite", new[] { bar.sprite, Blank("血条红", 120, 16) });

            GameObject ball = Obj("足球", prefabs, 0, -5, "Sights");
            ball.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            Circle(ball, 0.6f).enabled = false;
            ball.AddComponent<Rigidbody2D>().gravityScale = 0;
            Arm("足球动画", ball.transform, "足球");
            Set(ball.AddComponent<AimedShotPlayerBullet>(), "_fenchen", ballDust);

            GameObject sight = Obj("瞄准镜 1", prefabs);
            SpriteRenderer sightArt = Sprite(sight, "瞄准镜", 30);
            Circle(sight, 0.3f);
            AimedShotSights sights = sight.AddComponent<AimedShotSights>();
            Set(sights, "_weapons", ball);
            Set(sights, "_sprite", new[] { sightArt.sprite, Blank("瞄准镜锁定") });

            GameObject Target(string name, Transform parent, float x, float y, bool bySights)
            {
                GameObject t = Obj(name, parent, x, y, "Enemy");
                Sprite(t, "标靶", 5);
                Circle(t, 1, false);
                Box(t, 1.6f, 1.6f, false).enabled = false;
                for (int i = 1; i <= 2; i++) { Hide(Arm("靶" + i, t.transform, "靶面", ("Hit2", 0.5f), ("Static", 1)).gameObject); }
                AimedShotEnemy e = t.AddComponent<AimedShotEnemy>();
                Set(e, "_dust", dust);
                Set(e, "_UiHp", marker);
                Set(e, "_plusone", plusOne);
                Set(e, "_isSights", bySights);
                return t;
            }
            GameObject enemy = Target("标靶", prefabs, 0, 0, true);

            ParticleSystem blast = Obj("爆炸", prefabs).AddComponent<ParticleSystem>();
            blast.gameObject.AddComponent<DestroyFinishedParticles>();
            GameObject bomb = Obj("炸弹", prefabs);
            Sprite(bomb, "炸弹", 12);
            Circle(bomb, 0.5f);
            Set(bomb.AddComponent<AimedShotBullet>(), "_texiao", blast);

            // The player waits off-screen left and walks to x 0 at the start.
            GameObject player = Obj("Player", null, -12, -3.6f, "Player");
            Box(player, 1.2f, 1.6f);
            Armature("球员", player.transform, ("Kick", 0.4f), ("Idle", 1));
            Set(player.AddComponent<AimedShotPlayer>(), "_sights", sight);

            // Ten levels under "Levels", whose last child (the goal) is not a level. Each level: its
            // slots, then "物体" with the level's own objects.
            Transform levels = Obj("Levels").transform;
            GameObject[] level = new GameObject[10];
            Transform[] own = new Transform[10];
            for (int i = 0; i < 10; i++)
            {
                level[i] = Hide(Obj("第" + (i + 1) + "关", levels));
                float[] s = ShotSlots[i];
                for (int k = 0; k < s.Length / 2; k++) { Obj("位置" + (k + 1), level[i].transform, s[2 * k], s[2 * k + 1]); }
                own[i] = Obj("物体", level[i].transform).transform;
            }
            Sprite(Obj("球门", levels, 0, 3.5f), "球门", -5);

            // 0: plain targets; 物体 holds only the grass.
            Sprite(Obj("草地", own[0], 0, -4), "草地", -4);

            // 1: obstacles in front of the lower half of two slots.
            for (int k = 0; k < 2; k++)
            {
                GameObject o = Obj("障碍" + (k + 1), own[1], k == 0 ? -5.5f : 2, k == 0 ? 0.5f : -0.5f);
                Sprite(o, "障碍", 8);
                Box(o, 2.4f, 1);
                Armature("障碍动画", o.transform, ("Hit", 0.3f), ("Idle", 1));
                o.AddComponent<AimedShotObstacle>();
            }

            // 2: boards over three slots; a target arriving behind one arms it.
            for (int k = 0; k < 3; k++)
            {
                GameObject w = Obj("挡板" + (k + 1), own[2], ShotSlots[2][4 * k], ShotSlots[2][4 * k + 1], "Wall");
                Sprite(w, "挡板", 8);
                Box(w, 2.4f, 2.4f, false);
                AimedShotWall wall = w.AddComponent<AimedShotWall>();
                Set(wall, "_plusone", plusOne);
                Set(wall, "_sprites", new[] { Blank("挡板"), Blank("挡板亮") });
            }

            // 3 and 8: a ball hanging on a nail over a target; 5 and 8: a target behind a board.
            Nail(own[3], 0, -1.5f, dust, marker, plusOne);
            Board(own[5], 0, 1.2f, dust, marker, plusOne);
            Nail(own[8], 0, -1.5f, dust, marker, plusOne);
            Board(own[8], -2.5f, 3, dust, marker, plusOne);

            // 4: a bird crossing at y 3.5 with an egg; two targets that only its egg can hit.
            GameObject bird = Obj("小鸟", own[4], -10, 3.5f);
            Sprite(bird, "小鸟", 9);
            Box(bird, 1.6f, 1);
            GameObject egg = Hide(Obj("鸟蛋", bird.transform, 0, -2, "Birdegg"));
            Sprite(egg, "鸟蛋", 9);
            Circle(egg, 0.3f);
            egg.AddComponent<Rigidbody2D>();
            bird.AddComponent<AimedShotBird>();
            Target("鸟靶1", own[4], -5.5f, -2, false);
            Target("鸟靶2", own[4], 5.5f, -2, false);

            // 6: an egg falling towards the player.
            GameObject flying = Obj("飞蛋", own[6], 1.5f, 4.5f);
            flying.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Circle(flying, 1);
            Arm("蛋", flying.transform, "鸡蛋", ("GetClose", 1), ("Crack", 0.6f));
            flying.AddComponent<AimedShotEnemy4>();

            // 7: the tanker: three life icons, its hint, the armature at child 4; it drives in from the right.
            GameObject tanker = Obj("油罐车", own[7], 14, 3.2f);
            Sprite(tanker, "油罐车", 6);
            Box(tanker, 3, 1.6f);
            for (int k = 0; k < 3; k++) { Sprite(Obj("血" + (k + 1), tanker.transform, -0.6f + 0.6f * k, 1.2f), "血满", 7); }
            GameObject tankerTips = Obj("提示", tanker.transform, 2.2f, 0);
            Sprite(tankerTips, "提示箭头", 7);
            Arm("油罐车动画", tanker.transform, "车身", ("Idle", 1), ("Hit", 0.5f));
            AimedShotTanker tank = tanker.AddComponent<AimedShotTanker>();
            Set(tank, "_sprites", new[] { Blank("血满"), Blank("血空") });
            Set(tank, "_tips", tankerTips);

            // 9: the boss: armature at child 0 (body and wheel), five life icons under "2", the bomb point.
            GameObject boss = Obj("Boss", own[9], 0, 2.8f);
            Box(boss, 2.5f, 2);
            UnityArmatureComponent bossArt = Arm("Boss动画", boss.transform, "身体", ("LayBomb", 0.5f), ("Idle", 1));
            Obj("轮", bossArt.transform, 0, -0.8f).AddComponent<MeshRenderer>();
            Transform lives = Obj("2", boss.transform, 0, 1.4f).transform;
            for (int k = 0; k < 5; k++) { Sprite(Obj("血" + (k + 1), lives, -1 + 0.5f * k, 0), "血满", 7); }
            GameObject bombPoint = Obj("炸弹点", boss.transform, 0, -1);
            AimedShotBoss bossCtrl = boss.AddComponent<AimedShotBoss>();
            Set(bossCtrl, "_bullet", bomb);
            Set(bossCtrl, "_player", player);
            Set(bossCtrl, "_boss", bossArt.gameObject);
            Set(bossCtrl, "_points", new[] { bombPoint });
            Set(bossCtrl, "_sprites", new[] { Blank("血满"), Blank("血空") });

            // The tutorial's world objects: demo target, sight, ball, hand, three pages, demo board.
            GameObject tips = Hide(Obj("Tips"));
            GameObject demoTarget = Obj("示范标靶", tips.transform, 3, 1.5f);
            Sprite(demoTarget, "标靶", 5);
            GameObject demoSight = Obj("示范瞄准镜", tips.transform, 3, -4);
            Sprite(demoSight, "瞄准镜", 30);
            GameObject demoBall = Obj("示范足球", tips.transform, 0, -4.5f);
            demoBall.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            Sprite(demoBall, "足球", 31);
            GameObject hand = Obj("手", tips.transform, 3.5f, -4.5f);
            hand.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            Sprite(hand, "手", 32);
            GameObject[] pages = new GameObject[3];
            string[][] pageArt = { new[] { "圈" }, new[] { "障碍", "标靶" }, new[] { "木板靶" } };
            for (int p = 0; p < 3; p++)
            {
                pages[p] = Obj("提示" + (p + 1), tips.transform, 3, 1.5f);
                foreach (string art in pageArt[p]) { Sprite(Obj(art, pages[p].transform), art, 6); }
                if (p > 0) { Hide(pages[p]); }
            }
            UnityArmatureComponent demoBoard = Arm("示范木板", tips.transform, "木板", ("Static", 1), ("Crack2", 0.5f));
            demoBoard.transform.localPosition = new Vector3(3, 1.5f, 0);

            // The canvas: counter and level texts with their labels, level buttons, pause button, the
            // mask, the next, again and pause panels, the tutorial texts, the continue panel.
            GameObject canvas = Canvas("Canvas");
            canvas.AddComponent<UIObjectMask>();
            Transform ui = canvas.transform;
            GameObject normalProgress = Ui("NormalProgress", ui, 0, 0, 1920, 1080);
            Text levelLabel = Txt("AS关卡", ui, -860, 470);
            Text levelText = Txt("关卡", ui, -780, 470, "1");
            Text countLabel = Txt("AS计数", ui, -640, 470);
            Text countText = Txt("计数", ui, -540, 470, "0");
            Button pause = Btn("暂停", ui, 880, 470, null, 80, 80);
            GameObject mask = Hide(Img("遮罩", ui, 0, 0, 1920, 1080, Blank("遮罩", 16, 16)).gameObject);

            GameObject nextPanel = Hide(Ui("过关面板", ui, 0, 0, 1920, 1080));
            Image nextImg = Img("过关", nextPanel.transform, 0, 400, 600, 300);
            Button next = Btn("下一关", nextPanel.transform, 800, -150);
            Button nextBack = Btn("过关返回", nextPanel.transform, -800, -150);
            EndLevel(nextPanel.transform, scene);

            GameObject againPanel = Hide(Ui("失败面板", ui, 0, 0, 1920, 1080));
            Image againImg = Img("游戏结束", againPanel.transform, 0, 400, 600, 300);
            Button again = Btn("重来", againPanel.transform, 800, -150);
            Button againBack = Btn("失败返回", againPanel.transform, -800, -150);

            GameObject pausePanel = Hide(Ui("暂停面板", ui, 0, 0, 1920, 1080));
            Hide(Img("暂停遮罩", pausePanel.transform, 0, 0, 1920, 1080, Blank("遮罩", 16, 16)).gameObject);
            Image pauseImg = Img("暂停图", pausePanel.transform, 0, 800, 600, 300);
            Button retry = Btn("重玩", pausePanel.transform, 1376, -150);
            Button pauseBack = Btn("暂停返回", pausePanel.transform, -1420, -150);

            GameObject tipsTexts = Hide(Ui("提示文字", ui, 0, -300, 1200, 100));
            GameObject[] tipsText = new GameObject[3];
            for (int p = 0; p < 3; p++) { tipsText[p] = Hide(Txt("AS提示" + (p + 1), tipsTexts.transform).gameObject); }
            GameObject chinese = Hide(Img("中文标题", ui, 0, 400, 300, 60, Art("Language/Chinese/AS过关")).gameObject);
            GameObject english = Hide(Img("English标题", ui, 0, 400, 300, 60, Art("Language/English/AS过关")).gameObject);
            chinese.GetComponent<Image>().raycastTarget = false;
            english.GetComponent<Image>().raycastTarget = false;

            AimedShotIsChinese language = canvas.AddComponent<AimedShotIsChinese>();
            Set(language, "_texts", new[] { levelLabel, countLabel, tipsText[0].GetComponent<Text>(), tipsText[1].GetComponent<Text>(), tipsText[2].GetComponent<Text>() });
            Set(language, "_chanese", new[] { chinese });
            Set(language, "_english", new[] { english });
            Set(language, "images", new[] { pauseImg, againImg, nextImg });

            GameObject video = Ui("WatchVideoContinue", ui, 0, 0, 10, 10);
            WatchVideoContinue watch = video.AddComponent<WatchVideoContinue>();
            GameObject videoPanel = Hide(Img("继续面板", video.transform, 0, 0, 1920, 1080, Blank("继续面板", 16, 16)).gameObject);
            Set(watch, "_panel", videoPanel);
            Set(watch, "_continueBtn", Btn("继续", videoPanel.transform, 200, -150));
            Set(watch, "_exitBtn", Btn("放弃", videoPanel.transform, -200, -150));

            AimedShotTips tutorial = tips.AddComponent<AimedShotTips>();
            Set(tutorial, "_player", player);
            Set(tutorial, "_enemy", demoTarget);
            Set(tutorial, "_Sights", demoSight);
            Set(tutorial, "_weapons", demoBall);
            Set(tutorial, "_hand", hand);
            Set(tutorial, "_tipsText", tipsText);
            Set(tutorial, "_tipss", pages);
            Set(tutorial, "_boardDB", demoBoard);
            Set(tutorial, "_levelUI", new[] { countText, levelText });

            // The manager, and the level buttons wired to Button(0..9) as the editor would.
            AimedShotManager manager = Obj("AimedShotManager").AddComponent<AimedShotManager>();
            manager.LevelBool = story;
            manager._watchVideoContinue = !story;
            Set(manager, "_enemy", enemy);
            Set(manager, "_player", player);
            Set(manager, "_Levels", level);
            Set(manager, "_Tips", tips);
            Set(manager, "_text", countText);
            Set(manager, "_LevelUI", levelText);
            Set(manager, "_mask", mask);
            Set(manager, "_nextLevelbtn", new[] { next, nextBack });
            Set(manager, "_nextUi", nextImg.gameObject);
            Set(manager, "_againLevelbtn", new[] { again, againBack });
            Set(manager, "_againUi", againImg.gameObject);
            Set(manager, "_pauseBtn", new[] { pause, retry, pauseBack });
            Set(manager, "_pauseUI", pauseImg.gameObject);
            Set(manager, "_normalProgress", normalProgress);
            Set(manager, "_BG", levels.GetChild(10).gameObject);
            Transform choose = Ui("选关", ui, 0, 470, 700, 50).transform;
            for (int i = 0; i < 10; i++)
            {
                int x = i;
                Btn("选关" + (i + 1), choose, -315 + 70 * i, 0, () => manager.Button(x), 60, 40);
            }
        }

        /// <summary>An armature whose child carries the MeshRenderer the scripts fade.</summary>
        private static UnityArmatureComponent Arm(string name, Transform parent, string mesh, params (string, float)[] animations)
        {
            UnityArmatureComponent a = Armature(name, parent, animations);
            Obj(mesh, a.transform).AddComponent<MeshRenderer>();
            return a;
        }

        /// <summary>Dust that removes itself after a second.</summary>
        private static GameObject Effect(string name, Transform parent)
        {
            GameObject go = Obj(name, parent);
            Sprite(go, name, 15);
            go.AddComponent<AimedShotDust>();
            return go;
        }

        /// <summary>A target (AimedShotEnemy3) under a ball hanging on a nail 3.5 above it; hitting the ball drops it.</summary>
        private static void Nail(Transform parent, float x, float y, GameObject dust, GameObject marker, GameObject plusOne)
        {
            GameObject t = Obj("钉子靶", parent, x, y);
            Sprite(t, "标靶", 5);
            Circle(t, 0.7f).offset = new Vector2(0, 3.5f);
            GameObject nail = Obj("钉子", t.transform, 0, 3.5f);
            Sprite(nail, "掉落足球", 9).enabled = false;
            Arm("挂球", nail.transform, "足球", ("Hit", 0.5f));
            GameObject hint = Obj("提示", t.transform, -2, 3.5f);
            Sprite(hint, "提示箭头", 9);
            AimedShotEnemy3 e = t.AddComponent<AimedShotEnemy3>();
            Set(e, "_plusone", plusOne);
            Set(e, "_dust", dust);
            Set(e, "_UiHp", marker);
            Set(e, "_tips", hint);
        }

        /// <summary>A target behind a board (AimedShotEnemy2): the first hit breaks the board, the second scores.</summary>
        private static void Board(Transform parent, float x, float y, GameObject dust, GameObject marker, GameObject plusOne)
        {
            GameObject t = Obj("木板靶", parent, x, y);
            Circle(t, 1);
            Arm("木板动画", t.transform, "木板", ("Crack1", 0.5f), ("Static", 1));
            Arm("靶", t.transform, "靶面", ("Hit2", 0.5f), ("Static", 1));
            AimedShotEnemy2 e = t.AddComponent<AimedShotEnemy2>();
            Set(e, "_plusone", plusOne);
            Set(e, "_dust", dust);
            Set(e, "_UiHp", marker);
        }
    }
}
