// Scene CustomGowns: the style rope, the jigsaw board and its three five-piece prefabs, the kit with
// the spray gun and its colour spots, the number cards, the badges and the finish effects.
using Obvivan.SuperPlaftormer2D;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void RegisterCustomGowns()
        {
            Engine.RegisterScene("CustomGowns", CustomGowns);
        }

        // Where each jigsaw slot sits on the board "拼图" (local), and each piece in the tray (world).
        private static readonly Vector2[] GownSlots = { new Vector2(0, 2), new Vector2(-1.6f, 1.2f), new Vector2(1.6f, 1.2f), new Vector2(0, 0), new Vector2(0, -2) };
        private static readonly Vector2[] GownTray = { new Vector2(4.5f, 3), new Vector2(6.5f, 3), new Vector2(4.5f, 0), new Vector2(6.5f, 0), new Vector2(5.5f, -3) };

        private static void CustomGowns()
        {
            MainCamera();
            GameEndPart("CustomGowns");
            Transform prefabs = Prefabs();
            prefabs.gameObject.name = "CustomGownsPrefabs";
            CustomGownsManager manager = Obj("CustomGownsManager").AddComponent<CustomGownsManager>();
            Transform root = manager.transform;

            // The rope hangs above the screen until the intro voice ends, then drops to y 3.
            GameObject rope = Obj("绳子", root, 0, 8);
            Sprite(rope, "绳子", 1);
            for (int i = 0; i < 3; i++)
            {
                GameObject style = Obj("款式" + i, rope.transform, -4 + 4 * i, -2);
                Sprite(style, "款式" + i, 2);
                Box(style, 2.5f, 3);
                Set(style.AddComponent<CustomGownsStyle>(), "_style", i);
            }

            // The jigsaw: the board with its five target slots; each style's prefab of five pieces that
            // swing down from above into the tray on the right.
            GameObject jigsaw = Hide(Obj("拼衣服", root));
            Transform board = Obj("拼图", jigsaw.transform, -3, 0).transform;
            for (int i = 0; i < 5; i++) { Sprite(Obj("位置" + i, board, GownSlots[i].x, GownSlots[i].y), "碎片轮廓" + i, 1); }
            GameObject[] jigsaws = new GameObject[3];
            for (int s = 0; s < 3; s++)
            {
                jigsaws[s] = Obj("衣服拼图" + s, prefabs);
                for (int i = 0; i < 5; i++)
                {
                    GameObject piece = Card("碎片" + s + i, jigsaws[s].transform, GownTray[i].x, 7, 0.5f, i, GownTray[i].y, 1, 2);
                    piece.transform.eulerAngles = new Vector3(0, 0, 180);
                }
            }
            ParticleSystem jigsawFx = Obj("拼图特效", prefabs).AddComponent<ParticleSystem>();
            jigsawFx.duration = 1.5f;
            jigsawFx.gameObject.AddComponent<ASDesPS>();

            // The kit to paint: shirt and shorts, five colour spots on them, and the spray gun, whose
            // circle (on only while pressed) reaches every spot while its box does not.
            GameObject colour = Hide(Obj("喷色", root));
            Sprite(Obj("上衣", colour.transform, -2, 1), "上衣", 1);
            Sprite(Obj("短裤", colour.transform, -2, -2), "短裤", 1);
            GameObject gun = Obj("喷枪", colour.transform, 5, 0);
            ParticleSystem spray = Obj("喷雾", gun.transform, -1, 0).AddComponent<ParticleSystem>();
            spray.loop = true;
            spray.playOnAwake = false;
            Armature("喷枪动画", gun.transform, ("Idle", 1), ("Spray", 0.5f));
            Circle(gun, 8.5f).enabled = false;
            Box(gun, 2, 2);
            gun.AddComponent<CustomGownsSprayGun>();
            for (int i = 0; i < 5; i++)
            {
                GameObject spot = Obj("颜色" + i, colour.transform, -3 + (i % 3), i < 3 ? 1.5f : -1.5f, "colour");
                Sprite(spot, "颜色" + i, 3).color = new Color(1, 1, 1, 0);
                Circle(spot, 0.3f);
            }

            // Numbers, then badges: a holder, a panel that slides in from below (its child 0 is the
            // target slot on the kit), and a container of cards in a row under the kit.
            GameObject showcards = CardPanel("号码", root, "号码位", -2, 1, 4, false, 0.5f);
            GameObject selectlabel = CardPanel("队标", root, "队标位", -2.8f, 2, 3, true, 1);

            GameObject texiao = Hide(Obj("特效", root));
            Obj("闪光", texiao.transform).AddComponent<ParticleSystem>().loop = true;
            EndLevel(texiao.transform, "CustomGowns");

            Set(manager, "_rope", rope);
            Set(manager, "_jigsaws", jigsaws);
            Set(manager, "_jigsawtexiao", jigsawFx);
            Set(manager, "_jigsaw", jigsaw);
            Set(manager, "_colour", colour);
            Set(manager, "_colourstyle", new[] { Blank("上衣红"), Blank("上衣蓝"), Blank("上衣黄"), Blank("短裤红"), Blank("短裤蓝"), Blank("短裤黄") });
            Set(manager, "_showcards", showcards);
            Set(manager, "_selectlabel", selectlabel);
            Set(manager, "_texiao", texiao);
        }

        /// <summary>
        /// An inactive holder with its panel at y -10 (OnEnable slides it to 0): child 0 the slot at
        /// (slotX, slotY), child 1 the container of cards at y -3.8. A placed card moves to the holder.
        /// </summary>
        private static GameObject CardPanel(string name, Transform root, string slot, float slotX, float slotY, int count, bool end, float scale)
        {
            GameObject holder = Hide(Obj(name, root));
            Transform panel = Obj(name + "面板", holder.transform, 0, -10).transform;
            Sprite(Obj(slot, panel, slotX, slotY), slot, 1);
            Transform row = Obj(name + "牌", panel, 0, -3.8f).transform;
            for (int i = 0; i < count; i++)
            {
                GameObject card = Card(name + (i + 1), row, 1 + 2 * i, 1, scale, 0, 0, 0.5f, 2);
                CustomGownsPiecesClothes c = card.GetComponent<CustomGownsPiecesClothes>();
                c.PiecesClothes = false;
                c.End = end;
            }
            return holder;
        }

        /// <summary>A draggable piece or card: sprite, box, and the entry move to local y pos in time.</summary>
        private static GameObject Card(string name, Transform parent, float x, float y, float scale, int index, float pos, float time, float size)
        {
            GameObject go = Obj(name, parent, x, y);
            go.transform.localScale = new Vector3(scale, scale, 1);
            Sprite(go, name, 5);
            Box(go, size, size);
            CustomGownsPiecesClothes piece = go.AddComponent<CustomGownsPiecesClothes>();
            Set(piece, "_index", index);
            Set(piece, "_pos", pos);
            Set(piece, "_time", time);
            return go;
        }
    }
}
