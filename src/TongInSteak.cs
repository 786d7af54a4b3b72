/*
 * Links the tongs to the pan: when the tongs touch it while holding something and accept the name,
 * the pan shows its completed state, the tongs finish and the meat sound plays.
 */
using UnityEngine;

public class TongInSteak : MonoBehaviour
{
    [SerializeField] StickEvent objTong;
    [SerializeField] DropSteak2Event objPan;

    bool isFirst = false;

    public void CallTTong()
    {
        if (!isFirst)
        {
            // isFirst is set before the checks, so only the first call of either method is ever
            // handled, even if that call fails.
            isFirst = true;

            if (objTong.IsAttachedObject())
            {
                if (objTong.CheckEvent(gameObject.name))
                {
                    objPan.HideEffect();
                    objPan.objComplete.SetActive(true);
                    objTong.FinishEvent();
                    GameMgr.GetInstance().SuccessPlay();
                    // Invoked by name after half a second, unlike CallTong, which plays the sound
                    // at once.
                    Invoke("PlayMeatSound", 0.5f);
                }
            }
        }
    }

    public void PlayMeatSound()
    {
        GameMgr.GetInstance().PlayEffect_MeatBake();
    }

    public void CallTong(string objName)
    {
        if(!isFirst)
        {
            isFirst = true;

            if (objTong.IsAttachedObject())
            {
                if (objTong.CheckEvent(objName))
                {
                    objPan.HideEffect();
                    objPan.objComplete.SetActive(true);
                    objTong.FinishEvent();
                    GameMgr.GetInstance().SuccessPlay();
                    GameMgr.GetInstance().PlayEffect_MeatBake();
                }
            }
        }       
    }

    string sCollName = string.Empty;
}
