/*
 * Forwards countdown sounds and volume changes to GameMgr.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ready : MonoBehaviour
{
    /// <summary>
    /// Play Cooking Sound
    /// </summary>
    /// <param name="state"></param>
    public void PlaySound(ReadyStates state)
    {
        // No sound while GameMgr.isResult is set.
        if (GameMgr.GetInstance().isResult)
        {
            return;
        }
        GameMgr.GetInstance().PlayOntShotSound((SoundEffect)state);
    }

    public void ChangeVolume(float volume)
    {
        VRConfig.isPlay = true;
        GameMgr.GetInstance().ChangeVolume(volume);
    }

    /// <summary>
    /// These values are cast to SoundEffect, so each must equal the matching sound's value.
    /// </summary>
    public enum ReadyStates
    {
        Ready = 28,
        Three = 29,
        Two = 30,
        One = 31,
        Start = 32
    }
}
