/*
 * Pineapple juice theme manager whose reset only delegates to GameMgr.Restart_Juice.
 */
using UnityEngine;

public class PineappleJuiceManager : ThemaMgr
{
    public void Reset_Juice()
    {
        GameMgr.GetInstance().Restart_Juice();
    }
}
