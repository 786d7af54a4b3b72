using Oculus.Interaction;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.UI;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The kitchen of Cook_Ramen (theme 5) in the Cook prefab: the burner knob, the pot (water, steam
    /// and bubbles, contents, cook gauge), the noodles, the ladle, the bowl (three fill levels and a
    /// counter), the tray, and the powder shaker over the floor base (layer 9). In the café the bowl and
    /// the noodles are kept in supply at their spots (Cafe.Keep).
    /// </summary>
    public static class RamenKitchen
    {
        public static void Build(GameObject cook)
        {
            GameObject ramen = Obj("Cook_Ramen", cook, 25, 0, 0);

            // The pot: water rising from empty, steam and bubbles, contents, the cook gauge above it.
            GameObject potGo = Obj("Pot", ramen, 0, 1, 0);
            Box(potGo, 0.4f, 0.4f, 0.4f, true);
            GameObject potEffect = Obj("Effect", potGo, active: false);
            GameObject water = Obj("Water", potGo);
            water.transform.localScale = new Vector3(1, 0, 1);
            GameObject bubbleGo = Obj("Bubble", potGo, active: false);
            var bubble = Add<BubbleEvent>(bubbleGo, ("objEffect", Arr(Obj("Steam", bubbleGo, active: false), Obj("Bubbles", bubbleGo, active: false))));
            GameObject setGo = Obj("Contents", potGo);
            var set = Add<RamenSet>(setGo, ("objSet", new GameObject[0]),
                ("objContents", Arr(Obj("Low", setGo, active: false), Obj("Middle", setGo, active: false), Obj("Full", setGo, active: false))));
            GameObject fire = Obj("Fire", potGo, 0, -0.25f, 0, active: false);
            var gauge = Add<Image>(Obj("Gauge", Obj("Canvas", potGo, 0, 0.5f, 0), active: false), ("type", Image.Type.Filled));
            var pot = Add<DropPotEvent>(potGo, ("objRamen", set), ("objWater", water), ("bubEffect", bubble),
                ("objFireEffect", fire), ("img", gauge), ("MAX_TIME", 3));

            // The burner knob: grabbing it turns the pot's gas on or off.
            GameObject knob = Obj("Gasrange_Switch", ramen, 0.3f, 0.9f, -0.4f);
            var knobColl = Box(knob, 0.05f, 0.05f, 0.05f);
            Add<Grabbable>(knob);
            var gas = Add<GasEvent>(knob, ("coll", knobColl), ("objEffect2", Obj("HintEffect", knob, active: false)),
                ("objFireEffect", fire), ("objBubbleEffect", bubble), ("objComplete", Obj("Complete", knob, active: false)));
            Add<Interactive_Hover>(knob, ("grabObj", gas));

            // The bowl (three fill levels, a counter, the finished ramen) and the tray it is served on.
            GameObject trayGo = Obj("Tray", ramen, 1.2f, 1, 0);
            Box(trayGo, 0.4f, 0.1f, 0.4f, true);
            GameObject trayEffect = Obj("Effect", trayGo, active: false);
            Add<DropBowlEvent>(trayGo, ("objRamen", Obj("Ramen", trayGo, active: false)));

            BowlEvent bowl = Bowl(ramen, 0.6f, 1, 0.5f, trayEffect);
            GameObject bowlGo = bowl.gameObject;
            Cafe.Keep(bowlGo, Respawn_Cook.Bowl, 0.3f, EngineLoop.BuildAsset(() => Bowl(null, 0, 0, 0, null).gameObject));

            // The noodles and the ladle: each held one points at the pot, a full ladle at the bowl.
            NoodleEvent noodle = Noodle(ramen, -0.6f, 1, 0, potEffect);
            Cafe.Keep(noodle.gameObject, Respawn_Cook.Noodle, 0.15f, EngineLoop.BuildAsset(() => Noodle(null, 0, 0, 0, null).gameObject));

            GameObject ladleGo = Prop("Ladle", ramen, -0.6f, 1, 0.5f, "ToolProp");
            Obj("Effect", ladleGo, active: false);
            var ladle = Add<RamenLadleEvent>(ladleGo, ("objContents", Obj("Soup", ladleGo, active: false)),
                ("objNextEffect", potEffect), ("objNextEffect2", bowlGo.transform.Find("Effect").gameObject));
            Grip(ladleGo, ladle, SoundAssistance.PropType.Props);

            Obj("Counter", ramen, 0.3f, 1, 0.5f);   // a free spot on the counter between pot and bowl

            // The powder shaker sprinkles while it points at the floor base.
            GameObject floor = Obj("floor_base", ramen);
            floor.layer = 9;
            Box(floor, 4, 0.02f, 4);
            GameObject shakerGo = Prop("Powder", ramen, -1.2f, 1, 0, "ToolProp");
            var shaker = Add<PowderEvent>(shakerGo, ("objParticle", Obj("Particle", shakerGo, active: false)));
            Grip(shakerGo, shaker, SoundAssistance.PropType.Props);

            Add<CookRamen>(ramen, ("objTEvent", Arr<ThrowObject>(gas, noodle, ladle, bowl)), ("objPot", pot),
                ("objBowl", bowlGo), ("transTray", trayGo.transform));
        }

        /// <summary>The bowl: three fill levels, a counter, the finished ramen; its hint points at the tray.</summary>
        static BowlEvent Bowl(GameObject parent, float x, float y, float z, GameObject next)
        {
            GameObject bowlGo = Prop("Bowl", parent, x, y, z, "FoodProp", 0.25f, true);
            Obj("Effect", bowlGo, active: false);
            Obj("ParticleEffect", bowlGo, active: false);
            var count = Label(Obj("UI", bowlGo).transform, "Count", "0/3");
            var bowl = Add<BowlEvent>(bowlGo, ("objComplete", Obj("Ramen", bowlGo, active: false)),
                ("objComplete_Free", Arr(Obj("Soup1", bowlGo, active: false), Obj("Soup2", bowlGo, active: false), Obj("Soup3", bowlGo, active: false))),
                ("textMsg", count), ("objNextEffect", next));
            Grip(bowlGo, bowl, SoundAssistance.PropType.Props);
            return bowl;
        }

        static NoodleEvent Noodle(GameObject parent, float x, float y, float z, GameObject next)
        {
            GameObject noodleGo = Prop("noodle", parent, x, y, z, "Prop");
            Obj("Effect", noodleGo, active: false);
            var noodle = Add<NoodleEvent>(noodleGo, ("objNextEffect", next));
            Grip(noodleGo, noodle, SoundAssistance.PropType.Material);
            return noodle;
        }

        /// <summary>A prop a hand can take: a collider, a body and the grab point.</summary>
        static GameObject Prop(string name, GameObject parent, float x, float y, float z, string tag, float size = 0.1f, bool trigger = false)
        {
            GameObject go = Obj(name, parent, x, y, z);
            go.tag = tag;
            Box(go, size, size, size, trigger);
            Add<Rigidbody>(go);
            Add<Grabbable>(go);
            return go;
        }

        /// <summary>Wires the grab events to the prop's script, and its pick-up sound.</summary>
        static void Grip(GameObject go, ThrowObject script, SoundAssistance.PropType type)
        {
            Add<Interactive_Hover>(go, ("grabObj", script));
            Add<SoundAssistance>(go, ("type", type));
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }
}
