using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The café game's part of the main scene: guests, chairs, tray, bells, HUD, countdown, coins.</summary>
    public static class Cafe
    {
        public static void Build(GameMgr game, Game_Player player, RankingManager ranking)
        {
        }
    }
}
