/*
 * Counts tomato slices and stored pieces for the tomato theme and reports progress to GameMgr
 * according to the game mode.
 */
using UnityEngine;

public class TomatoManager : ThemaMgr
{
    public ThrowObject knife;

    private const int nMaxSlice = 2;
    private const int nMaxStore = 3;

    private int CurSlice;
    private int CurStore;

    public void OnSlice()
    {
        // Once the count passes 2, further slices are ignored. This only happens in PRACTICE,
        // because other modes reset the count.
        if (CurSlice > nMaxSlice)
        {
            return;
        }

        CurSlice++;

        // In PRACTICE, the second slice reports success and calls the knife's FinishEvent. In
        // other modes, the count returns to 0 at two and the board_trigger collider is enabled
        // again, so another tomato can be cut.
        if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
        {
            if (CurSlice == nMaxSlice)
            {
                Debug.Log("here maxslice..?");
                GameMgr.GetInstance().SuccessPlay();
                knife.FinishEvent();
            }
        }
        else
        {
            if (CurSlice == nMaxSlice)
            {
                // Tomato Restart
                CurSlice = 0;
                GameObject.Find("board_trigger").GetComponent<Collider>().enabled = true;
            }
        }
    }

    public void OnStore()
    {
        if (CurStore > nMaxStore)
        {
            return;
        }

        CurStore++;

        // Three stores finish the step. PRACTICE then asks for the study result, PLAY marks
        // success and then shows the result, and other modes only keep counting.
        if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
        {
            if (CurStore == nMaxStore)
            {
                GameMgr.GetInstance().StudyResult();
            }
        }
        else if (VRConfig.gamemode == VRConfig.GameMode.PLAY)
        {
            if (CurStore == nMaxStore)
            {
                GameMgr.GetInstance().Success(); 
                GameMgr.GetInstance().Result();
            }
        }
    }
}
