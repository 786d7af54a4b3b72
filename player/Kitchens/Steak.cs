using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The kitchen of Cook_Steak (theme 6) in the Cook prefab.</summary>
    public static class SteakKitchen
    {
        public static void Build(GameObject cook)
        {
            Add<CookSteak>(Obj("Cook_Steak", cook));
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }
}
