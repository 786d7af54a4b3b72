/*
 * Rings a bell when a hand grabs it: it plays the bell sound and vibrates the Touch controllers.
 * In play it also spawns a short particle burst under tranChild and passes nIndex to the
 * Game_Player for delivery. Both the ring and the hover highlight from ThrowObject depend on
 * isTouch being false, and disabling the object clears isTouch.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.XR;

public class Bell : ThrowObject
{
    public int nIndex;
    [SerializeField] private GameObject objParticle;
    [SerializeField] private Transform tranChild;
    [SerializeField] private Game_Player gamePlayer;
    public MeshRenderer meshRender;
    private bool isTouch;

    private void OnDisable()
    {
        isTouch = false;
    }

    public override void OnPickHand(Oculus.Interaction.Input.Handedness hand)
    {
        if (!isTouch)
        {

            GameMgr.GetInstance().PlayEffect(SoundEffect.Bell);

            OVRInput.SetControllerVibration(1, 0.6f, OVRInput.Controller.Touch);
            if (VRConfig.isPlay)
            {
                var effect = Instantiate(objParticle, tranChild);
                // The burst is destroyed after half a second, so repeated rings do not leave
                // particle objects behind.
                Destroy(effect, 0.5f);
                gamePlayer.Delivery(nIndex);
            }
        }
    }
    public override void OnHover()
    {
        if (!isTouch)
        {
            base.OnHover();

        }
    }
}
