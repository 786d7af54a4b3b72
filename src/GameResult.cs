/*
 * Shows the end-of-game star display and picks an animation clip from the star count.
 */
using UnityEngine;

public class GameResult : MonoBehaviour {

  

    #region Variables

    [SerializeField]
    private GameObject objEffect;

    [SerializeField]
    private GameObject objStar;

    [SerializeField]
    private AnimationClip[] arrAniClip;

    [SerializeField]
    private Animation anim;

    #endregion

    #region EmptyFunction

    #endregion

    #region CallBackFunction
    public void ShowResult(int star)
    {
        // Counts below 1 become 1, and count n selects clip n-1, so 3 stars uses arrAniClip[2].
        // The count must not be larger than the clip array length.
        if(star -1 < 0)
        {
            star = 1;
        }
        anim.clip = arrAniClip[star - 1];
        objStar.SetActive(true);
    }

    public bool GetActivity()
    {
        return objStar.activeSelf;
    }
    #endregion
}
