using Oculus.Interaction;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The kitchen of Cook_Steak (theme 6) in the Cook prefab: dish and plate, pan on its burner
    /// with the gas knob, steak, pepper and salt shakers over the counter's floor_base, tongs with
    /// the board steak, and the sauce bottle. Each object has its own place on the counter, so
    /// only what the player puts together touches. Café: the steak bakes while the gas is on,
    /// is seasoned in the pan and laid on the dish for the counter's tray; RespawnCheck spots put
    /// out a new dish and steak.
    /// </summary>
    public static class SteakKitchen
    {
        public static void Build(GameObject cook)
        {
            GameObject k = Obj("Cook_Steak", cook, 40, 0, 0);
            CookSteak mgr = Add<CookSteak>(k);

            // The counter the shakers aim at (PowderEvent rays hit layer 9 "floor_base").
            GameObject floor = Obj("floor_base", k, 0, 0.9f, 0);
            floor.layer = 9;
            Box(floor, 3f, 0.02f, 1.4f, trigger: true);

            // Plate: takes the dish, then the seasoned steak; the sauce lands on its solid top.
            GameObject plate = Obj("Plate", k, 0.8f, 1f, 0);
            Box(plate, 0.3f, 0.02f, 0.3f);
            Box(plate, 0.3f, 0.1f, 0.3f, trigger: true);
            Hint(plate);
            GameObject dishEffect = Obj("DishEffect", plate, 0, 0.1f, 0, active: false);
            GameObject steakEffect = Obj("SteakEffect", plate, 0, 0.1f, 0, active: false);
            Add<DropSteakEvent>(plate, ("objComplete", Obj("Complete", plate, active: false)),
                ("objFinish", Obj("Finish", plate, active: false)), ("objBake", new GameObject[0]),
                ("objDishEffect", dishEffect), ("objSteakEffect", steakEffect),
                ("objCompleteSteak", Obj("CompleteSteak", plate, active: false)));
            GameObject plated = Obj("DishSteak", plate, active: false);
            var dishSteak = Add<Dish_Steak>(plated, ("objSteaks", Arr(Obj("Rare", plated), Obj("Medium", plated), Obj("WellDone", plated))),
                ("objDecoration", Obj("Decoration", plated)));
            Obj("Over", plate, 0, 0.3f, 0);

            // Pan on the burner: bake gauge, smoke, snap point, target highlights.
            GameObject pan = Obj("Pan", k, 0, 1f, 0);
            Box(pan, 0.3f, 0.1f, 0.3f, trigger: true);
            Hint(pan);
            GameObject panNext = Obj("NextEffect", pan, 0, 0.15f, 0, active: false);
            GameObject seasonEffect = Obj("SeasonEffect", pan, 0, 0.3f, 0, active: false);
            GameObject tongEffect = Obj("TongEffect", pan, 0, 0.15f, 0, active: false);
            GameObject fire = Obj("Fire", pan, 0, -0.05f, 0, active: false);
            GameObject panSteak = Obj("Complete", pan, 0, 0.02f, 0, active: false);
            Transform snap = Obj("PanSteak", pan, 0, 0.02f, 0).transform;
            Obj("Over", pan, 0, 0.3f, 0);

            // Gas knob of the pan's burner ("Meat" in the name drives the "Pan" burner).
            GameObject knob = Obj("Gasrange_Meat", k, 0, 0.95f, -0.4f);
            GameObject hover = Obj("HoverGas", knob, active: false);
            var ani = Add<Animation>(hover);
            ani.AddClip(Clip("gasrange", 1f), "gasrange");
            ani.AddClip(Clip("gasrange_reverse", 1f), "gasrange_reverse");
            Add<HoverGasEvent>(hover, ("ani", ani));
            GasEvent gas = Prop<GasEvent>(knob, 0.05f, 0.05f, 0.05f, SoundAssistance.PropType.Props, false,
                ("objEffect2", hover), ("objFireEffect", fire), ("objComplete", panSteak));
            gas.coll = knob.GetComponent<Collider>();

            var pan2 = Add<DropSteak2Event>(pan, ("objComplete", panSteak), ("objFireEffect", fire),
                ("objSmokeEffect", Obj("Smoke", pan, 0, 0.2f, 0, active: false)),
                ("img", Add<Image>(Obj("Gauge", pan, 0, 0.4f, 0, active: false), ("type", Image.Type.Filled))),
                ("MAX_TIME", 3), ("transPanSteak", snap), ("gas", gas));

            Dish_Free dish = Dish(k, dishEffect);
            Steak_Free steak = Steak(k, panNext, steakEffect);

            // Pepper and salt shakers: tilted down over floor_base, they pour their particles.
            ThrowObject Shaker(string name, float x)
            {
                GameObject s = Obj(name, k, x, 1.05f, 0.4f);
                s.tag = "ToolProp";
                Hint(s);
                GameObject particle = Obj(name + "Particle", s, 0, 0, 0.08f, active: false);
                particle.tag = "Prop";
                Add<ParticleSystem>(particle);
                Add<SubHideEffect>(particle, ("objParent", s));
                return Prop<PowderEvent>(s, 0.05f, 0.1f, 0.05f, SoundAssistance.PropType.Props, true,
                    ("objParticle", particle), ("objNextEffect", seasonEffect));
            }
            ThrowObject pepper = Shaker("Pepper", 0.4f), salt = Shaker("Salt", 0.55f);

            // Tongs, and the board steak they pick up in step 5 (GetSteakEvent takes its name).
            GameObject board = Obj("Board", k, -0.5f, 1f, -0.4f);
            GameObject boardSteak = Obj("Steak", board);
            Box(boardSteak, 0.3f, 0.05f, 0.2f, trigger: true);
            Hint(boardSteak);
            Add<GetSteakEvent>(boardSteak, ("objSteak", Obj("Raw", boardSteak)));
            GameObject tongs = Obj("Tongs", k, 0.4f, 1f, -0.4f);
            tongs.tag = "ToolProp";
            Hint(tongs);
            StickEvent stick = Prop<StickEvent>(tongs, 0.3f, 0.03f, 0.05f, SoundAssistance.PropType.Props, true,
                ("objStickType", Arr(Obj("Idle", tongs), Obj("Press", tongs, active: false))),
                ("transHover", Arr(Obj("Hover0", tongs).transform, Obj("Hover1", tongs).transform)),
                ("objRare", Obj("Rare", tongs, active: false)),
                ("objMeat", Arr(Obj("Meat0", tongs, active: false), Obj("Meat1", tongs, active: false), Obj("Meat2", tongs, active: false))),
                ("objNextEffect", boardSteak.transform.Find("Effect").gameObject), ("objNextEffect2", tongEffect),
                ("objNextEffect3", dishEffect));
            // The pan's trigger calls TongInSteak when the tongs come in, as the scene wires it.
            var tongIn = Add<TongInSteak>(pan, ("objTong", stick), ("objPan", pan2));
            Add<TriggerRelay>(pan, ("filter", "Tongs")).onEnter.AddPersistentListener(tongIn, nameof(TongInSteak.CallTTong));

            // Sauce bottle: upside down, its emitter pours "SauceParticle" on what is below.
            GameObject bottle = Obj("Sauce", k, 1.2f, 1.08f, 0.4f);
            bottle.tag = "ToolProp";
            Hint(bottle);
            GameObject emitter = Obj("steak_sauce_emitter", bottle, 0, 0.1f, 0, active: false);
            Add<ParticleSystem>(Obj("SauceParticle", emitter));
            ThrowObject sauce = Prop<Steak_Sauce>(bottle, 0.06f, 0.16f, 0.06f, SoundAssistance.PropType.Props, true);

            // Tray (objDrop[0]), away from the counter.
            GameObject tray = Obj("Tray", k, 1.6f, 0.4f, 0);
            Box(tray, 0.3f, 0.02f, 0.3f);
            Hint(tray);
            DropEvent trayDrop = Add<DropEvent>(tray);

            Set(mgr, "objTEvent", Arr<ThrowObject>(dish, steak, gas, pepper, salt, stick, sauce));
            Set(mgr, "objDrop", Arr<DropEvent>(trayDrop, pan2));
            Set(mgr, "dish_steak", dishSteak);

            // The café's keepers: a dish or steak taken away is put out again.
            Cafe.Keep(dish.gameObject, Respawn_Cook.Dish, 0.2f, EngineLoop.BuildAsset(() => Dish(null, null).gameObject));
            Cafe.Keep(steak.gameObject, Respawn_Cook.Steak, 0.2f, EngineLoop.BuildAsset(() => Steak(null, null, null).gameObject));
        }

        /// <summary>The dish (tagged "FoodProp" for the café tray), with the trigger that takes the steak.</summary>
        static Dish_Free Dish(GameObject parent, GameObject next)
        {
            GameObject dishGo = Obj("Dish", parent, -1f, 1f, 0.3f);
            dishGo.tag = "FoodProp";
            Obj("DishEffect", dishGo, active: false);
            Hint(dishGo);
            Dish_Free dish = Prop<Dish_Free>(dishGo, 0.25f, 0.02f, 0.25f, SoundAssistance.PropType.Props, true,
                ("objDishEffect", dishGo.transform.Find("DishEffect").gameObject), ("transMaterial", Obj("Material", dishGo).transform),
                ("objNextEffect", next));
            GameObject dishColl = Obj("DishColl", dishGo, 0, 0.08f, 0);
            Box(dishColl, 0.2f, 0.04f, 0.2f, trigger: true);
            Add<Dish_Free_Coll>(dishColl, ("parent", dish), ("objParticleEffect", Obj("Particle", dishColl, active: false)));
            return dish;
        }

        /// <summary>The steak: raw, cooked and burnt models, each with its outline.</summary>
        static Steak_Free Steak(GameObject parent, GameObject next, GameObject next2)
        {
            GameObject steakGo = Obj("Steak", parent, -0.5f, 1f, 0.3f);
            steakGo.tag = "Prop";
            Hint(steakGo);
            foreach (string n in new[] { "objPepper", "objSalt", "objSauce", "ParticleEffect" }) Obj(n, steakGo, active: false);
            GameObject[] models = { Obj("Raw", steakGo), Obj("Boil", steakGo, active: false), Obj("Burn", steakGo, active: false) };
            Steak_Free steak = Prop<Steak_Free>(steakGo, 0.15f, 0.03f, 0.1f, SoundAssistance.PropType.Material, true,
                ("objSmoke", Obj("Smoke", steakGo, 0, 0.1f, 0, active: false)), ("objModel", models),
                ("arrOutlines", System.Array.ConvertAll(models, m => Add<Outline>(m))),
                ("objNextEffect", next), ("objNextEffect2", next2));
            steak.hoverEvent = steakGo.GetComponent<Interactive_Hover>();
            return steak;
        }

        /// <summary>The hint child "Effect" that ThrowObject and DropEvent find by name.</summary>
        static void Hint(GameObject go) => Obj("Effect", go, 0, 0.1f, 0, active: false);

        /// <summary>A prop a hand can grab, with an outline and its pickup sound.</summary>
        static T Prop<T>(GameObject go, float sx, float sy, float sz, SoundAssistance.PropType sound, bool body,
            params (string field, object value)[] fields) where T : ThrowObject
        {
            T t = GrabProp<T>(go, sx, sy, sz, body, fields);
            Set(go.GetComponent<Interactive_Hover>(), "outline", Add<Outline>(go));
            Add<SoundAssistance>(go, ("type", sound));
            return t;
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }

    /// <summary>
    /// A scene's wiring on a trigger: when a grabbable whose name holds filter comes in, onEnter
    /// calls its persistent listeners (set as in the editor).
    /// </summary>
    public class TriggerRelay : MonoBehaviour
    {
        public string filter;
        public UnityEvent onEnter = new UnityEvent();

        void OnTriggerEnter(Collider c)
        {
            Grabbable g = c.GetComponentInParent<Grabbable>();
            if (g != null && g.name.Contains(filter)) onEnter.Invoke();
        }
    }
}
