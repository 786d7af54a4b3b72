using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The kitchen of Cook_Sandwich (theme 4) in the Cook prefab.</summary>
    public static class SandwichKitchen
    {
        public static void Build(GameObject cook)
        {
            GameObject sandwich = Obj("Cook_Sandwich", cook);
            Add<SandwichManager>(sandwich);
            GameObject props = Obj("Props", sandwich);
            Obj("Tomato", props);
            Obj("Pineapple", props);
            Obj("bread", Obj("Bread", props));
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }
}
