using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The kitchen of Cook_Ramen (theme 5) in the Cook prefab.</summary>
    public static class RamenKitchen
    {
        public static void Build(GameObject cook)
        {
            Add<CookRamen>(Obj("Cook_Ramen", cook));
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }
}
