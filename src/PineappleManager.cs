/*
 * Counts pineapple slices and stored pieces against fixed targets and reports progress to GameMgr
 * according to game mode.
 */
using UnityEngine;

public class PineappleManager : ThemaMgr
{
    public ThrowObject knife;

    private const int nMaxSlice = 5;

    private const int nMaxStore = 6;

    private int CurSlice;

    private int CurStore;

    public void OnSlice()
    {
        // At 5, one more call makes the count 6; after that, calls return early.
        if (CurSlice > nMaxSlice)
        {
            return;
        }

        CurSlice++;
        if (VRConfig.gamemode == VRConfig.GameMode.Study)
        {
            if (CurSlice == nMaxSlice)
            {
                GameMgr.GetInstance().SuccessPlay();
                knife.FinishEvent();
            }
        }
        else if (CurSlice == nMaxSlice)
        {
            // Outside Study mode, the count restarts so the next pineapple needs five more slices,
            // and the board trigger is re-enabled.
            CurSlice = 0;
            GameObject.Find("board_trigger").GetComponent<Collider>().enabled = true;
        }
    }

    public void OnStore()
    {
        if (CurStore > nMaxStore)
        {
            return;
        }

        CurStore++;
        if (VRConfig.gamemode == VRConfig.GameMode.Study)
        {
            if (CurStore == nMaxStore)
            {
                GameMgr.GetInstance().StudyResult();
            }
        }
        else if (VRConfig.gamemode == VRConfig.GameMode.Free && CurStore == nMaxStore)
        {
            GameMgr.GetInstance().Success();
            GameMgr.GetInstance().Result();
        }
    }
}
