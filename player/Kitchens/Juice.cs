using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The kitchen of Cook_Tomato_Juice, Cook_Pineapple_Juice and Cook_Juice (themes 2, 3) in the Cook prefab.</summary>
    public static class JuiceKitchen
    {
        public static void Build(GameObject cook)
        {
            Add<TomatoJuiceManager>(Obj("Cook_Tomato_Juice", cook));
            Add<PineappleJuiceManager>(Obj("Cook_Pineapple_Juice", cook));
            Add<JuiceManager>(Obj("Cook_Juice", cook));
        }

        /// <summary>The prefabs this kitchen's scripts load.</summary>
        public static void Prefabs()
        {
        }
    }
}
