/*
 * Ramen theme controller that passes step commands to the pot, ladle, bowl and gas switch. It
 * indexes the inherited objTEvent array by Cook_Ramen values and casts entries to their concrete
 * event types. Each slot must hold the matching type for those casts to succeed.
 */
using UnityEngine;
 
public class CookRamen : ThemaMgr {
    [SerializeField]
    DropEvent objPot;

    const int MAX_THROW_OBJECT_COUNT = 4; 
    [SerializeField]
    GameObject objBowl;
    [SerializeField]
    Transform transTray;

    public void ShowEffect(Cook_Ramen obj) {
        objTEvent[(int)obj].OnHint();
        // The release call runs only for a non-server instance in playmode 1, after the hint is
        // shown.
        if (!VRConfig.isServer && VRConfig.playmode == 1) {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }

    public void ShowDualEffect() {
        objTEvent[(int)Cook_Ramen.Ladle].OnHint();
        objTEvent[(int)Cook_Ramen.Bowl].OnHint();
        if (!VRConfig.isServer && VRConfig.playmode == 1) {
            objTEvent[(int)Cook_Ramen.Ladle].ReleaseSilsup();
            objTEvent[(int)Cook_Ramen.Bowl].ReleaseSilsup();
        }
    }

    /// <summary>
    /// objPot is declared as DropEvent but must be a DropPotEvent, or these casts throw.
    /// </summary>
    public void ShowBubbleEffect() {
        ((DropPotEvent)objPot).OnBubbleEffect();
    }

    public void HideBubbleEffect() {
        ((DropPotEvent)objPot).OnHideBubbleEffect();
    }

    public void ShowFireEffect() {
        ((DropPotEvent)objPot).OnFireEffect();
    }

    public void HideFireEffect() {
        ((DropPotEvent)objPot).OnHideFireEffect();
    }

    public void SetPickup(bool state) {
        ((RamenLadleEvent)objTEvent[(int)Cook_Ramen.Ladle]).SetPickup(state);
    }

    /// <summary>
    /// Enables the gas switch collider and, through SetDrag, flips its IsFirst direction.
    /// </summary>
    public void OnGetControl() {
        ((GasEvent)objTEvent[(int)Cook_Ramen.Gasrange]).SetDrag(true);
    }
}
