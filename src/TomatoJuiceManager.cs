/*
 * Lets the juice theme restart its step through GameMgr.
 */
using UnityEngine;

public class TomatoJuiceManager : ThemaMgr
{
    public void Reset_Juice()
    {
        GameMgr.GetInstance().Restart_Juice();
    }
}
