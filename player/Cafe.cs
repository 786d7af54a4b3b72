using System;
using System.Runtime.CompilerServices;
using Oculus.Interaction;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The café game's part of the main scene: the guest prefab, chairs and the "Stop"/"Finish"
    /// spots, tables, tray, bells, the HUD, the countdown, the coins and the ranking board; the food is
    /// made in the kitchens of Thema/Cook. Guests come in at the door (z = -8) and sit at the three
    /// chairs of Guest.vecGoal; the counter with tray and bells lies between them and the kitchen.
    /// </summary>
    public static class Cafe
    {
        static readonly Vector3 Door = new Vector3(0.45f, 0, -8f);
        static readonly float[] ChairX = { 2.792f, 1.109f, -0.58f };   // Guest.vecGoal[0..2]

        public static void Build(GameMgr game, Game_Player player, RankingManager ranking)
        {
            BuildGuests(game);
            BuildCounter(game, player);
            BuildHud(game, player);
            BuildBoard(ranking);
        }

        // ---- guests -------------------------------------------------------------------------

        static void BuildGuests(GameMgr game)
        {
            game.transParentGuest = Obj("Guests").transform;
            GameObject chairs = Obj("Chairs");
            foreach (float x in ChairX) Box(Obj("Chair", chairs, x, 0.5f, -1.57f), 0.3f, 0.3f, 0.3f, true);
            Box(Obj("Stop", (Transform)null, 0.45f, 0.5f, -4.35f), 0.3f, 0.3f, 0.3f, true);
            Box(Obj("Finish", (Transform)null, Door.x, 0.5f, Door.z), 1f, 1f, 0.5f, true);

            Texture Tex(string n) => new Texture2D(1, 1) { name = n };
            var guests = game.GetComponent<Guest_Manager>();
            Set(guests, "texClothes", Arr(Tex("Clothes0"), Tex("Clothes1"), Tex("Clothes2"), Tex("Clothes3"), Tex("Clothes4")));
            Set(guests, "texEyes", Arr(Tex("Eyes0"), Tex("Eyes1"), Tex("Eyes2")));

            Set(game, "prefabGuest", Prefab("Cafe/Guest", () =>
            {
                GameObject g = Obj("Guest", (Transform)null, Door.x, Door.y, Door.z);
                Box(g, 0.4f, 1f, 0.4f).center = new Vector3(0, 0.5f, 0);
                g.AddComponent<Rigidbody>().isKinematic = true;
                var body = Add<SkinnedMeshRenderer>(Obj("Body", g));
                body.sharedMaterials = Arr(new Material((Shader)null) { name = "Clothes" }, new Material((Shader)null) { name = "Eyes" });

                GameObject bubble = Obj("Bubble", g, 0, 1.6f, 0, active: false);
                GameObject timer = Obj("Timer", g, 0, 1.3f, 0, active: false);
                var gst = Add<GuestTimer>(timer, ("text", Label(timer.transform, "Count")),
                    ("imgFill", Add<Image>(Obj("Fill", timer), ("type", Image.Type.Filled))));
                Add<Guest>(g,
                    ("anim", Add<Animator>(g, ("runtimeAnimatorController", GuestController()))),
                    ("nv", Add<NavMeshAgent>(g, ("speed", 1.5f))),
                    ("meshChar", body),
                    ("objBubble", bubble),
                    ("objCoinEffect", Obj("Coins", g, 0, 1.2f, 0, active: false)),
                    ("matRecipe", new Material((Shader)null) { name = "Recipe" }),
                    ("matFood", new Material((Shader)null) { name = "Food" }),
                    ("imgFood", Add<Image>(Obj("Food", bubble))),
                    ("imgRecipe", Add<Image>(Obj("Recipe", bubble))),
                    ("gst", gst));
                return g;
            }));
        }

        /// <summary>The guest's Animator: the int "State" picks the pose (Guest.cs); the angry clip
        /// plays once, then the cat sits idle until the code moves on.</summary>
        static AnimatorController GuestController()
        {
            AnimationClip Loop(string n, float len) => new AnimationClip { name = n, length = len, wrapMode = WrapMode.Loop };
            Func<Animator, bool> Is(int v) => a => a.GetInteger("State") == v;
            AnimationClip idle = Loop("cat_idle", 2f);
            return new AnimatorController()
                .State("sit", Clip("cat_sit", 1f), Is(0))
                .State("walk", Loop("cat_walk", 1f), Is(1))
                .State("idle", idle, Is(2))
                .State("look", Loop("cat_look", 2f), Is(3))
                .State("eat", Loop("cat_eat", 1f), Is(4))
                .State("happy", Clip("cat_happy", 1.5f), Is(5))
                .State("angry", Clip("cat_angry", 1.5f), Once(Is(6), 1.5f))
                .State("angry_idle", idle, Is(6));
        }

        /// <summary>
        /// A state entered when its condition turns true and then played to its end (its exit
        /// time) whatever the condition does meanwhile; it is entered again only after the
        /// condition has been false.
        /// </summary>
        static Func<Animator, bool> Once(Func<Animator, bool> when, float length)
        {
            var since = new ConditionalWeakTable<Animator, StrongBox<float>>();
            return a =>
            {
                bool on = when(a);
                if (since.TryGetValue(a, out var t0))
                {
                    if (Time.time - t0.Value < length) return true;
                    if (!on) since.Remove(a);
                    return false;
                }
                if (on) since.Add(a, new StrongBox<float>(Time.time));
                return on;
            };
        }

        // ---- counter: tables, tray, bells --------------------------------------------------

        static void BuildCounter(GameMgr game, Game_Player player)
        {
            GameObject tables = Obj("Tables");
            var parents = new GameObject[3];
            var effects = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject table = Obj("Table" + i, tables, ChairX[i], 0.8f, -1.1f);
                parents[i] = Obj("Delivery", table);
                // A sibling of the delivery spot: RankingManager.Count_Regame destroys every child
                // of a delivery spot at a restart.
                effects[i] = Obj("DeliveryEffect", table, active: false);
            }
            player.objDeliveryParent = parents;
            player.objDeliveryEffect = effects;
            // Over the guests' side of the tables: a prop thrown there goes back to its place.
            GameObject guestSide = Obj("DeliveryZone", (Transform)null, 0, 0.8f, -2.3f);
            Box(guestSide, 8f, 1.6f, 2.4f, true);
            Add<RespawnDeliveryZone>(guestSide);

            GameObject counter = Obj("Counter");
            GameObject tray = Obj("Tray", counter, -2f, 1f, -0.6f);
            Box(tray, 0.6f, 0.2f, 0.4f, true);
            Add<Tray_Free>(tray);
            Set(player, "objTrayEffect", Obj("TrayEffect", tray, active: false));
            game.objBoom = Obj("Boom", counter, -2f, 1.2f, -0.6f, active: false);
            game.dishmanager = Add<DishManager>(Obj("DishManager"));

            GameObject particle = UnityEngine.PlayerLoop.EngineLoop.BuildAsset(() => Obj("BellParticle"));
            for (int i = 0; i < 3; i++)
            {
                GameObject b = Obj("Bell" + i, counter, ChairX[i], 1f, -0.9f);
                Box(b, 0.1f, 0.1f, 0.1f);
                b.AddComponent<Rigidbody>().isKinematic = true;
                var grab = Add<Grabbable>(b);
                var bell = Add<Bell>(b, ("nIndex", i), ("objParticle", particle), ("tranChild", Obj("Particle", b).transform),
                    ("gamePlayer", player), ("meshRender", Add<MeshRenderer>(b)));
                Add<Interactive_Hover>(b, ("_pointable", grab), ("grabObj", bell));
            }
        }

        /// <summary>
        /// A spot in a kitchen that keeps an item in supply in the café (RespawnCheck, gamemode 1): an
        /// item taken away is put out again from the model (named as the item) at the spot, under the
        /// item's parent.
        /// </summary>
        public static void Keep(GameObject item, Respawn_Cook type, float size, GameObject model)
        {
            Vector3 at = item.transform.localPosition;
            GameObject spot = Obj(item.name + "_spot", item.transform.parent, at.x, at.y, at.z);
            Box(spot, size, size, size, true);
            Add<RespawnCheck>(spot, ("prop_type", type), ("instanceObj", item), ("pfbModel", model),
                ("transPos", spot.transform), ("parentPos", item.transform.parent));
        }

        // ---- HUD, countdown, coins, music --------------------------------------------------

        static void BuildHud(GameMgr game, Game_Player player)
        {
            Transform ui = player.objGameUI.transform;
            GameObject hearts = Obj("Hearts", ui);
            var lives = new Image[5];
            for (int i = 0; i < 5; i++) lives[i] = Add<Image>(Obj("Heart" + i, hearts));
            Set(player, "objLife", lives);
            var beat = new AnimationClip { name = "heart_beat", length = 0.5f, wrapMode = WrapMode.Loop };
            Set(player, "animHeart", Add<Animator>(hearts, ("runtimeAnimatorController", new AnimatorController().State("beat", beat))));
            Get<Animator>(player, "animHeart").enabled = false;

            // The coin animation: "EarnCoin" = n plays n coins, each an EarnCoin and a coin sound.
            GameObject coin = Obj("Coin", ui);
            var coins = new AnimatorController().State("none", new AnimationClip { name = "coin_none", length = 1f, wrapMode = WrapMode.Loop });
            for (int n = 4; n >= 1; n--)
            {
                var events = new (float, string, object)[2 * n];
                for (int k = 0; k < n; k++)
                {
                    events[2 * k] = (0.3f * k + 0.1f, "PlayEarnCoinSound", null);
                    events[2 * k + 1] = (0.3f * k + 0.2f, "EarnCoin", null);
                }
                int v = n;
                float len = 0.3f * n + 0.2f;
                coins.State("coin" + n, Clip("coin_" + n, len, events), Once(a => a.GetInteger("EarnCoin") == v, len));
            }
            Set(player, "animCoin", Add<Animator>(coin, ("runtimeAnimatorController", coins)));
            Add<CoinReceiver>(coin, ("parent", player));

            // The ready countdown: restarted by GameLoop toggling the object; it ends by letting
            // play begin (Ready.ChangeVolume sets VRConfig.isPlay) at full music volume.
            GameObject ready = Obj("Ready", (Transform)null, 0, 1.6f, -1f, active: false);
            Add<Ready>(ready);
            AnimationClip countdown = Clip("ready_countdown", 5f,
                (0f, "PlaySound", Ready.ReadyStates.Ready), (1f, "PlaySound", Ready.ReadyStates.Three),
                (2f, "PlaySound", Ready.ReadyStates.Two), (3f, "PlaySound", Ready.ReadyStates.One),
                (4f, "PlaySound", Ready.ReadyStates.Start), (4.5f, "ChangeVolume", 1f));
            Set(game, "objReady", ready);
            Set(game, "aniReady", Add<Animator>(ready, ("runtimeAnimatorController", new AnimatorController().State("countdown", countdown))));

            Set(Get<SoundMgr>(game, "soundMgr"), "lstBgmClip", Arr(AudioClip.Create("Game", 60f), AudioClip.Create("Game2", 60f)));
        }

        static T Get<T>(object target, string field) => (T)Scene.Get(target, field);

        // ---- ranking board -----------------------------------------------------------------

        static void BuildBoard(RankingManager ranking)
        {
            Transform screen = ranking.objScreen.transform;
            Material[] grades = Arr(Mat("Grade0"), Mat("Grade1"), Mat("Grade2"), Mat("Grade3"));
            Material layout = Mat("RankLayout");
            RankingInfo Row(Transform parent, string name)
            {
                GameObject r = Obj(name, parent);
                Add<Image>(r);
                return Add<RankingInfo>(r,
                    ("txtRankInfo", Arr(Label(r.transform, "Order"), Label(r.transform, "Score"), Label(r.transform, "Time"), Label(r.transform, "Date"))),
                    ("imgRank", Add<Image>(Obj("Grade", r, active: false))), ("matGrade", grades), ("matLayout", layout));
            }
            GameObject rows = Obj("Rows", screen);
            Set(ranking, "rankInfo", Arr(Row(rows.transform, "Row1"), Row(rows.transform, "Row2"), Row(rows.transform, "Row3"), Row(rows.transform, "Row4"), Row(rows.transform, "Row5")));
            Set(ranking, "myRankInfo", Row(screen, "MyRow"));
            Btn(screen, "Regame", ranking, nameof(RankingManager.PlayRegame), label: "다시 하기");
            Btn(screen, "Menu", ranking, nameof(RankingManager.OnButton_Yes), label: "메뉴");

            // The grade-promotion popup (nothing in the scripts opens it).
            GameObject popup = Obj("RankPopup", ranking.gameObject, active: false);
            GameObject group = Obj("Grades", popup);
            Add<RankingPopup>(popup, ("objGrade", Arr(Obj("Promoted", popup), Obj("Upgraded", popup))), ("txtText", Label(popup.transform, "Text")),
                ("matGrade", grades), ("imgGrade", Arr(Add<Image>(Obj("Before", group)), Add<Image>(Obj("After", group)))), ("objGrpImg", group));
            Set(ranking, "popup", popup);
            Btn(popup.transform, "Yes", ranking, nameof(RankingManager.OnButton_Yes), label: "예");
            Btn(popup.transform, "Close", ranking, nameof(RankingManager.OnButton_Close), label: "닫기");
        }

        static Material Mat(string name) => new Material((Shader)null) { name = name };
    }
}
