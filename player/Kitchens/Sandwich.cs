using Oculus.Interaction;
using UnityEngine;
using UnityEngine.PlayerLoop;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The kitchen of Cook_Sandwich (theme 4) in the Cook prefab: the shelf of props (bread,
    /// cabbage, tomato slices, ham, pineapple), the dish and the serving zone dish_trigger.
    /// Lesson: the dish served on dish_trigger turns into Thema/completed_dish, on which
    /// make_sandwich stacks the layers in order. Timed test: the props are stacked on the dish
    /// itself (Dish_Free_Coll, Sandwich_Free) and the dish is served on dish_trigger. Café: the
    /// props stack on the dish (Dish_Free_Coll's free branch), which goes to the counter's tray;
    /// RespawnCheck spots put out what was taken.
    /// </summary>
    public static class SandwichKitchen
    {
        public static void Build(GameObject cook)
        {
            GameObject sandwich = Obj("Cook_Sandwich", cook, 10, 0, 0);
            GameObject props = Obj("Props", sandwich, 0, 1, 1);
            GameObject breads = Obj("Bread", props);
            ThrowObject bread = Prop("bread", breads, 0, Cook_Sandwich.Bread);
            ThrowObject cabbage = Prop("Cabbage_leaves", props, 0.3f, Cook_Sandwich.Cabbage);
            GameObject tomatoes = Obj("Tomato", props, 0.6f);
            var slices = new ThrowObject[3];
            for (int i = 0; i < 3; i++)
            {
                string name = "tomato_slice" + i;
                slices[i] = Prop(name, tomatoes, 0, Cook_Sandwich.Tomato, i * 0.15f);
                // Kept in supply in the café (Respawn_Cook names no tomato).
                Cafe.Keep(slices[i].gameObject, Respawn_Cook.Idle, 0.15f, EngineLoop.BuildAsset(() => Prop(name, null, 0, Cook_Sandwich.Tomato).gameObject));
            }
            ThrowObject ham = Prop("Ham", props, 0.9f, Cook_Sandwich.Ham);
            Prop("pineapple_slice", Obj("Pineapple", props, 1.2f), 0, Cook_Sandwich.Idle);

            // The serving zone; its Effect is the props' target highlight (found 2 s after their Start).
            GameObject zone = Obj("dish_trigger", sandwich, 1, 1, -0.8f);
            Box(zone, 0.4f, 0.2f, 0.4f, true);
            GameObject zoneEffect = Obj("Effect", zone);
            Add<dish_trigger>(zone, ("dish_trans", Obj("DishTrans", zone).transform));

            // The layers Sandwich_Free draws on the dish in the timed test.
            GameObject layers = Obj("Layers", sandwich, active: false);
            GameObject Layer(string n, Cook_Sandwich p) { GameObject l = Obj(n, layers); Add<stroage_props>(l, ("prop", p)); return l; }
            GameObject[] materials = { Layer("BreadLayer", Cook_Sandwich.Bread), Layer("CabbageLayer", Cook_Sandwich.Cabbage),
                                       Layer("HamLayer", Cook_Sandwich.Ham), Layer("TomatoLayer", Cook_Sandwich.Tomato) };

            Dish_Free dishFree = Dish(sandwich, materials, zoneEffect);

            Add<SandwichManager>(sandwich, ("spawn_trans", breads.transform),
                ("objTEvent", Arr<ThrowObject>(dishFree, null, cabbage, null, ham, null, null)));
            Add<EffectOn_Many>(sandwich, ("objects", slices));

            // The café's keepers: a dish, bread, cabbage or ham taken away is put out again (the slices above too).
            Cafe.Keep(dishFree.gameObject, Respawn_Cook.Dish, 0.2f, EngineLoop.BuildAsset(() => Dish(null, materials, null).gameObject));
            Cafe.Keep(bread.gameObject, Respawn_Cook.Bread, 0.2f, EngineLoop.BuildAsset(() => Prop("bread", null, 0, Cook_Sandwich.Bread).gameObject));
            Cafe.Keep(cabbage.gameObject, Respawn_Cook.Cabbage, 0.2f, EngineLoop.BuildAsset(() => Prop("Cabbage_leaves", null, 0, Cook_Sandwich.Cabbage).gameObject));
            Cafe.Keep(ham.gameObject, Respawn_Cook.Ham, 0.2f, EngineLoop.BuildAsset(() => Prop("Ham", null, 0, Cook_Sandwich.Ham).gameObject));
        }

        /// <summary>
        /// The dish (tagged "FoodProp" for the café tray) with its trigger "Coll/Sandwich": in the
        /// café the props stack on it (Dish_Free_Coll), in the timed test its layers (Sandwich_Free).
        /// </summary>
        static Dish_Free Dish(GameObject parent, GameObject[] materials, GameObject next)
        {
            GameObject dish = Obj("Dish", parent, 0, 1, 0);
            dish.tag = "FoodProp";
            Box(dish, 0.3f, 0.02f, 0.3f);
            Add<Rigidbody>(dish, ("isKinematic", true));
            Add<Grabbable>(dish);
            Obj("Effect", dish, active: false);
            var dishFree = Add<Dish_Free>(dish, ("objDishEffect", Obj("DishEffect", dish, active: false)),
                ("transMaterial", Obj("Material", dish).transform), ("objNextEffect", next));
            Add<Interactive_Hover>(dish, ("grabObj", dishFree), ("outline", Add<Outline>(dish)));
            GameObject coll = Obj("Sandwich", Obj("Coll", dish));
            Box(coll, 0.3f, 0.1f, 0.3f, true);
            Add<Sandwich_Free>(coll, ("objMaterial", materials));
            Add<Dish_Free_Coll>(coll, ("parent", dishFree), ("objParticleEffect", Obj("Particle", coll, active: false)));
            return dishFree;
        }

        /// <summary>A prop on the shelf: grabbable, tagged "Prop", a storage prop of its kind, with a hint child.</summary>
        static ThrowObject Prop(string name, GameObject parent, float x, Cook_Sandwich kind, float z = 0)
        {
            GameObject go = Obj(name, parent, x, 0, z);
            go.tag = "Prop";
            Obj("Effect", go, active: false);
            var prop = GrabProp<stroage_props>(go, 0.1f, 0.02f, 0.1f, true, ("prop", kind));
            Set(go.GetComponent<Interactive_Hover>(), "outline", Add<Outline>(go));
            Add<SoundAssistance>(go);
            return prop;
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
            Prefab("Thema/bread", () => Prop("bread", null, 0, Cook_Sandwich.Bread).gameObject);

            // The dish set on the serving spot in the lesson: make_sandwich shows one layer per accepted prop.
            Prefab("Thema/completed_dish", () =>
            {
                GameObject dish = Obj("completed_dish");
                Add<Rigidbody>(dish, ("isKinematic", true));
                var thrown = Add<dish_throw>(dish);
                GameObject stack = Obj("Sandwich", dish);
                Box(stack, 0.3f, 0.1f, 0.3f, true);
                GameObject[] shown = { Obj("BreadLayer", stack), Obj("CabbageLayer", stack), Obj("TomatoLayer", stack),
                                       Obj("HamLayer", stack), Obj("TopBreadLayer", stack) };
                Add<make_sandwich>(stack, ("objProp", shown), ("objParticleEffect", Obj("Particle", stack, active: false)), ("dish", thrown));
                return dish;
            });
        }
    }
}
