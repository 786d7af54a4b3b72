/*
 * Relays coin events to the linked Game_Player's coin text and plays the coin sound once.
 */
using UnityEngine;

public class CoinReceiver : MonoBehaviour
{
    
    [SerializeField] private Game_Player parent;
    
    public void EarnCoin()
    {
        parent.EarnCoinText();
    }

    public void PlayEarnCoinSound()
    {
        GameMgr.GetInstance().PlayOntShotSound(SoundEffect.GetCoin);
    }
}
