/*
 * Pineapple pieces built on stroage_props. Start cancels any Set_NextEffect call pending on this
 * component and points objNextEffect at the Pre_Pineapple shelf effect. SetDivide makes a piece
 * grabbable and driven by physics.
 */
using UnityEngine;
using UnityEngine.UI;

public class cutted_pineapples : stroage_props
{
    public MeshRenderer meshRenderer;

    // Start is called before the first frame update
    override public void Start()
    {
        base.Start();

        CancelInvoke("Set_NextEffect");
        objNextEffect = GameObject.Find("Cook/Pre_Pineapple/Shelf_Effect");
    }

    public override void Reposit()
    {
        base.Reposit();
    }

    public void SetDivide()
    {
        interactable.enabled = true;
        rigid.isKinematic = false;
    }
}
