using Oculus.Interaction;
using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The kitchen of Pre_Tomato and Pre_Pineapple (themes 0, 1) in the Cook prefab: the shelf fruit,
    /// the knife, the cutting board zone shared by both fruits, one store shelf per fruit; and the
    /// prefabs the board and shelves spawn (the fruit on the board with its cut pieces, a new shelf
    /// fruit, a stored piece).
    /// </summary>
    public static class PrepKitchen
    {
        /// <summary>A grabbable prop with a renderer and a hint child "Effect".</summary>
        static T Prop<T>(string name, GameObject parent, float x, float y, float z, float size = 0.1f, string tag = "Untagged") where T : ThrowObject
        {
            GameObject go = Obj(name, parent, x, y, z);
            go.tag = tag;
            go.AddComponent<MeshRenderer>();
            Obj("Effect", go, active: false);
            return GrabProp<T>(go, size, size, size);
        }

        public static void Build(GameObject cook)
        {
            // The board takes either fruit: it spawns the fruit on the board and a new shelf fruit.
            // The cutting board itself, solid, just under its zone: the knife sounds on it.
            Box(Obj("Board", cook, -2f, 0.93f, 1f), 0.4f, 0.02f, 0.3f);
            GameObject board = Obj("board_trigger", cook, -2f, 1f, 1f);
            Box(board, 0.4f, 0.1f, 0.3f, trigger: true);
            Add<board_trigger>(board,
                ("board_spawn_trans_t", Obj("BoardSpawn_t", board, 0, 0.05f, 0).transform),
                ("board_spawn_trans_p", Obj("BoardSpawn_p", board, 0, 0.05f, 0).transform),
                ("shelf_spawn_trans_t", Obj("ShelfSpawn_t", cook, -2.6f, 1f, 0.5f).transform),
                ("shelf_spawn_trans_p", Obj("ShelfSpawn_p", cook, -1.4f, 1f, 0.5f).transform));

            Theme<TomatoManager>(cook, "Pre_Tomato", "tomato_on_shelf", -2.6f, 1.5f);
            Theme<PineappleManager>(cook, "Pre_Pineapple", "pineapple_on_shelf", -1.4f, 2.5f);
        }

        /// <summary>One fruit's theme object: its shelf fruit, a knife, the store shelf with its spawn points.</summary>
        static void Theme<TManager>(GameObject cook, string name, string fruit, float fx, float storeZ) where TManager : ThemaMgr
        {
            GameObject theme = Obj(name, cook);
            TManager manager = Add<TManager>(theme);
            Obj("Shelf_Effect", theme, fx, 1.5f, storeZ);
            ThrowObject shelfFruit = Prop<ThrowObject>(fruit, theme, fx, 1f, 0.5f, tag: "fruit");
            ThrowObject knife = Prop<ThrowObject>("knife", theme, fx + 0.6f, 1f, 0.2f, 0.05f, "ToolProp");
            Add<play_effect_knife>(knife.gameObject, ("select_effect", SoundEffect.Knife));
            Set(manager, "knife", knife);
            manager.objTEvent = Arr(shelfFruit, knife);

            GameObject store = Obj("Store", theme, fx, 1.5f, storeZ);
            Box(store, 0.6f, 0.3f, 0.3f, trigger: true);
            Add<fruit_store>(store, ("manager", manager),
                ("spawn_trans", Arr(Obj("Spot0", store, -0.2f, 0.4f, 0).transform, Obj("Spot1", store, 0, 0.4f, 0).transform,
                                    Obj("Spot2", store, 0.2f, 0.4f, 0).transform)));
        }

        public static void Prefabs()
        {
            GameObject knifeEffect = Prefab("Thema/knife_effect", () => Obj("knife_effect"));
            Prefab("Thema/tomato_on_shelf", () => Prop<ThrowObject>("tomato_on_shelf", null, 0, 0, 0, tag: "fruit").gameObject);
            Prefab("Thema/pineapple_on_shelf", () => Prop<ThrowObject>("pineapple_on_shelf", null, 0, 0, 0, tag: "fruit").gameObject);
            Prefab("Thema/tomato_on_stroage", () => Prop<stroage_props>("tomato_on_stroage", null, 0, 0, 0, 0.05f, "Prop").gameObject);
            Prefab("Thema/pineapple_on_stroage", () => Prop<stroage_props>("pineapple_on_stroage", null, 0, 0, 0, 0.05f, "Prop").gameObject);

            Prefab("Thema/tomato_on_board", () =>
            {
                Tomato tomato = OnBoard<Tomato>("tomato_on_board", knifeEffect);
                tomato.objChild = Pieces<cutted_tomato>(tomato.gameObject, "tomato_cut", 3);
                return tomato.gameObject;
            });
            Prefab("Thema/pineapple_on_board", () =>
            {
                Pineapple pineapple = OnBoard<Pineapple>("pineapple_on_board", knifeEffect);
                pineapple.objChild = Pieces<cutted_pineapples>(pineapple.gameObject, "pineapple_cut", 6);
                return pineapple.gameObject;
            });
        }

        /// <summary>The whole fruit on the board: the knife enters its trigger.</summary>
        static T OnBoard<T>(string name, GameObject knifeEffect) where T : ThrowObject
        {
            GameObject go = Obj(name);
            Box(go, 0.15f, 0.15f, 0.15f, trigger: true);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<MeshRenderer>();
            T fruit = go.AddComponent<T>();
            Set(fruit, "knife_effect", knifeEffect);
            Set(fruit, "effect_pos", Obj("EffectPos", go, 0, 0.1f, 0).transform);
            return fruit;
        }

        /// <summary>Cut pieces inside the fruit: hidden, not grabbable and held still until the knife divides them.</summary>
        static T[] Pieces<T>(GameObject fruit, string name, int count) where T : stroage_props
        {
            var pieces = new T[count];
            for (int i = 0; i < count; i++)
            {
                T piece = Prop<T>(name + "_" + i, fruit, 0.03f * (i - count / 2), 0, 0, 0.04f, "fruit");
                piece.GetComponent<Grabbable>().enabled = false;
                piece.GetComponent<Rigidbody>().isKinematic = true;
                MeshRenderer renderer = piece.GetComponent<MeshRenderer>();
                renderer.enabled = false;
                Set(piece, "meshRenderer", renderer);
                pieces[i] = piece;
            }
            return pieces;
        }
    }
}
