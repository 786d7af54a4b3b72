using Oculus.Interaction;
using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The kitchen of Cook_Tomato_Juice, Cook_Pineapple_Juice and Cook_Juice (themes 2, 3) in the Cook
    /// prefab: the tray (glass_trigger on glass_trans) and the glass, the blender (fruit zone with the
    /// jar models and the "n/3" count, blade, dial, cup with its water and pour particle, reposit zone),
    /// the stored tomato and pineapple pieces, and the floor that the tipped cup's ray must hit. In the café
    /// the glass and each piece are kept in supply at their spots (Cafe.Keep).
    /// Table top at y 1; the cup, dial and pieces start apart so that only what is put together overlaps.
    /// </summary>
    public static class JuiceKitchen
    {
        public static void Build(GameObject cook)
        {
            GameObject juice = Obj("Cook_Juice", cook, 6, 0, 0);

            // The floor under the station (layer 9): a tipped cup's ray must hit it to pour.
            GameObject floor = Obj("floor_base", juice, 0, -0.1f, 0);
            floor.layer = 9;
            Box(floor, 3, 0.05f, 3);

            // The tray: its zone seats a glass on glass_trans; its Effect is the tray highlight
            // (active, so that the cup and glass find it by path).
            Transform glassTrans = Obj("glass_trans", juice, 0.6f, 1, 0).transform;
            GameObject tray = Obj("glass_trigger", juice, 0.6f, 1, 0);
            Box(tray, 0.3f, 0.1f, 0.3f, true);
            Add<glass_trigger>(tray, ("glass_trans", glassTrans));
            GameObject trayEffect = Obj("Effect", tray, 0, 0.05f, 0);

            GlassCup glass = Glass("glass_cup", juice, -0.6f, 1, 0, trayEffect, false);
            Cafe.Keep(glass.gameObject, Respawn_Cook.Glass, 0.15f, EngineLoop.BuildAsset(() => Glass("glass_cup", null, 0, 0, 0, null, false).gameObject));

            // The blender: fruit zone above the seated cup, blade, cover, jar juice, dial, cup.
            GameObject blender = Obj("blender", juice, 0, 1, 0);
            Obj("Effect", blender, 0, 0.5f, 0);
            GameObject cover = Obj("cover", blender, 0, 0.3f, 0, false);
            GameObject tomatoJuice = Obj("tomato_juice", blender, 0, 0.15f, 0, false);
            GameObject pineappleJuice = Obj("pineapple_juice", blender, 0, 0.15f, 0, false);
            GameObject blade = Obj("blade", blender, 0, 0.05f, 0);
            blade.layer = 10;
            TextMeshProUGUI count = Label(blender.transform, "count", "0/3");

            GameObject zone = Obj("blender_trigger", blender, 0, 0.45f, 0);
            Box(zone, 0.15f, 0.15f, 0.15f, true);
            GameObject[] Jar(string fruit) => Arr(Obj(fruit + "_0", zone, active: false), Obj(fruit + "_1", zone, active: false), Obj(fruit + "_2", zone, active: false));
            var trigger = Add<blender_trigger_new>(zone, ("in_tomatos", Jar("in_tomato")), ("in_pineapples", Jar("in_pineapple")), ("count_text", count));

            // Beside the blender: the cup brought here at step 6 starts the station over.
            GameObject restart = Obj("RestartZone", juice, 0.3f, 1, 0.4f);
            Box(restart, 0.15f, 0.15f, 0.15f, true);
            Add<RestartZone>(restart);

            GameObject seat = Obj("blender_reposit", blender, 0, 0.15f, 0);
            Box(seat, 0.2f, 0.2f, 0.2f, true);
            Add<blender_reposit>(seat);

            // The cup: its water (shown full after mixing) and its pour particle, tagged Prop, named
            // Juice, a direct child, on when the tipped cup's forward or +X ray meets the floor.
            GameObject cupGo = Obj("blender_cup", blender, 0, 0.05f, 0);
            cupGo.tag = "ToolProp";
            cupGo.layer = 11;
            Add<Grabbable>(cupGo);
            Add<Rigidbody>(cupGo);
            // The cup's own collider stays on; meshcoll, the inner one, is switched off while it is full.
            BoxCollider cupColl = Box(cupGo, 0.12f, 0.2f, 0.12f);
            cupColl.center = new Vector3(0, 0.1f, 0);
            BoxCollider innerColl = Box(cupGo, 0.1f, 0.18f, 0.1f);
            innerColl.center = cupColl.center;
            GameObject water = Obj("water", cupGo, 0, 0.02f, 0, false);
            water.transform.localScale = new Vector3(1, 1, 0);
            GameObject pour = Obj("Juice_Particle", cupGo, 0, 0, 0.08f, false);
            pour.tag = "Prop";
            Add<ParticleSystem>(pour);
            var cup = Add<blender_cup>(cupGo, ("objWater", water), ("waterRenderer", Add<MeshRenderer>(water)),
                ("matColor", Arr(Mat("tomato_juice"), Mat("pineapple_juice"))), ("objParticle", pour), ("trigger", trigger), ("meshcoll", innerColl));
            Add<Interactive_Hover>(cupGo, ("grabObj", cup));
            Add<RayCast_Cup>(cupGo, ("objParticle", pour), ("cup", cup));

            // The dial (nothing locks it at start; a mix locks it).
            GameObject dialGo = Obj("blender_dial", blender, 0.15f, 0.05f, 0.12f);
            Add<Grabbable>(dialGo);
            Add<Rigidbody>(dialGo, ("isKinematic", true));
            Box(dialGo, 0.05f, 0.05f, 0.05f);
            Obj("Effect_dial", blender, 0.15f, 0.1f, 0.12f, false);
            var blades = Add<blender_blade>(blade, ("rotate_speed", 720f), ("tomato_juice", tomatoJuice), ("pineapple_juice", pineappleJuice),
                ("cover", cover), ("cup", cup), ("trigger", trigger), ("juice_trans", Obj("juice_trans", blender, 0, 0.15f, 0).transform));
            var dial = Add<blender_switch>(dialGo, ("blade", blades), ("cup", cup), ("objDialArrowEffect", Obj("DialArrow", blender, 0.15f, 0.15f, 0.12f, false)));
            Add<Interactive_Hover>(dialGo, ("grabObj", dial));
            Set(blades, "dial", dial);
            Set(trigger, "dial", dial);
            Set(trigger, "cup", cup);

            // The stored pieces (three of each, as many as the blender takes), each kept in supply in the
            // café (Respawn_Cook names no fruit; only Dish is told apart).
            GameObject store = Obj("Props", juice, 0, 1, -0.6f);
            ThrowObject[] Pieces(string fruit, float z)
            {
                var list = new ThrowObject[3];
                for (int i = 0; i < 3; i++)
                {
                    string name = fruit + "_on_stroage_" + i;
                    list[i] = Piece(name, store, -0.45f + 0.3f * i, z);
                    Cafe.Keep(list[i].gameObject, Respawn_Cook.Idle, 0.15f, EngineLoop.BuildAsset(() => Piece(name, null, 0, 0).gameObject));
                }
                return list;
            }
            ThrowObject[] tomatoes = Pieces("tomato", 0), pineapples = Pieces("pineapple", -0.3f);

            Add<JuiceManager>(juice, ("glass_trans", glassTrans), ("objBlender", blender));
            Set(juice.GetComponent<JuiceManager>(), "objGlassCup", glass.gameObject);
            ThrowObject[] events = Arr<ThrowObject>(glass, null, dial, cup);
            Add<TomatoJuiceManager>(Obj("Cook_Tomato_Juice", cook), ("objTEvent", events));
            Add<EffectOn_Many>(cook.transform.Find("Cook_Tomato_Juice").gameObject, ("objects", tomatoes));
            Add<PineappleJuiceManager>(Obj("Cook_Pineapple_Juice", cook), ("objTEvent", events.Clone()));
            Add<EffectOn_Many>(cook.transform.Find("Cook_Pineapple_Juice").gameObject, ("objects", pineapples));
        }

        static Material Mat(string name) => new Material((Shader)null) { name = name };

        static stroage_props Piece(string name, GameObject parent, float x, float z)
        {
            GameObject p = Obj(name, parent, x, 0, z);
            p.tag = "Prop";
            return Prop<stroage_props>(p, 0.06f);
        }

        /// <summary>A grabbable prop with a hint "Effect" above it.</summary>
        static T Prop<T>(GameObject go, float size, params (string, object)[] fields) where T : ThrowObject
        {
            Obj("Effect", go, 0, size, 0, false);
            return GrabProp<T>(go, size, size, size, true, fields);
        }

        /// <summary>A juice glass: tomato and pineapple juice (grown when shown), the café fill, "ParticleEffect", a rim.</summary>
        static GlassCup Glass(string name, GameObject parent, float x, float y, float z, GameObject next, bool onTray)
        {
            GameObject go = Obj(name, parent, x, y, z);
            go.tag = "FoodProp";   // a café tray takes a glass as food
            GameObject Fill(string n)
            {
                GameObject f = Obj(n, go, 0, 0.01f, 0, false);
                f.transform.localScale = new Vector3(0.7f, 0.7f, 0.1f);
                return f;
            }
            GameObject fill = Fill("FillJuice");
            Obj("ParticleEffect", go, 0, 0.15f, 0, false);
            Obj("rim", go, 0, 0.25f, 0);
            GlassCup glass = Prop<GlassCup>(go, 0.08f, ("t_juice", Fill("t_juice")), ("p_juice", Fill("p_juice")), ("objFillJuice", fill),
                ("meshRender", Add<MeshRenderer>(fill)), ("matColor", Arr(Mat("tomato_juice"), Mat("pineapple_juice"), Mat("mixed_juice"))),
                ("objNextEffect", next), ("isTray", onTray));
            BoxCollider box = go.GetComponent<BoxCollider>();
            box.size = new Vector3(0.08f, 0.15f, 0.08f);
            box.center = new Vector3(0, 0.075f, 0);
            return glass;
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
            Prefab("Thema/glass_cup_on_tray_juice", () => Glass("glass_cup_on_tray_juice", null, 0, 0, 0, null, true).gameObject);
            Prefab("Thema/t_juice_emitter", () => Obj("t_juice_emitter"));
            Prefab("Thema/p_juice_emitter", () => Obj("p_juice_emitter"));
        }
    }
}
