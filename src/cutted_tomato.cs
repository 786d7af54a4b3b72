/*
 * Tomato piece that stays hidden until SetDivide shows it, makes it grabbable and hands it to
 * physics.
 */
using UnityEngine;

public class cutted_tomato : stroage_props
{
    public MeshRenderer meshRenderer;

    private GameObject Next_Effect;

    public override void Start()
    {
        base.Start();
        // Cancels the timed Set_NextEffect queued by the base Start, so the shelf effect set next
        // stays the hint target.
        base.CancelInvoke("Set_NextEffect");
        objNextEffect = GameObject.Find("Cook/Pre_Tomato/Shelf_Effect");
    }

    public override void OnPickHand(Oculus.Interaction.Input.Handedness hand)
    {
        base.OnPickHand(hand);
        // Picking it up during its current event moves the hint to the next effect.
        if (isCurEvent)
        {
            NextEffect();
        }
    }

    public void ShowRenderer()
    {
        meshRenderer.enabled = true;
    }

    public void SetDivide()
    {
        meshRenderer.enabled = true;
        interactable.enabled = true;
        rigid.isKinematic = false;
    }
}
