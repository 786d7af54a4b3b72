using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The kitchen of Pre_Tomato and Pre_Pineapple (themes 0, 1) in the Cook prefab.</summary>
    public static class PrepKitchen
    {
        public static void Build(GameObject cook)
        {
            Add<TomatoManager>(Obj("Pre_Tomato", cook));
            Add<PineappleManager>(Obj("Pre_Pineapple", cook));
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }
}
