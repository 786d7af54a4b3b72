/*
 * Throwable ingredient tagged with a Cook_Sandwich kind. Two seconds after Start, it points its
 * next-step hint at the sandwich dish effect, or at the blender effect in the juice themes. Bread
 * also shows the dish manager effect while held.
 */
using Oculus.Interaction.Input;
using UnityEngine;

public class stroage_props : ThrowObject
{
    public Cook_Sandwich prop;

    public override void Start()
    {
        base.Start();
        // Invoked by name, so a subclass can cancel it, as cutted_tomato does.
        Invoke("Set_NextEffect", 2f);
    }

    public void Set_NextEffect()
    {
        objNextEffect = GameObject.Find("Cook/Cook_Sandwich/dish_trigger/Effect");
        if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice || GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
        {
            objNextEffect = GameObject.Find("Cook/Cook_Juice/blender/Effect");
        }
    }

    public override void OnPickHand(Handedness hand)
    {
        base.OnPickHand(hand);
        if (prop.Equals(Cook_Sandwich.Bread))
        {
            GameMgr.GetInstance().dishmanager.ShowEffect(true);
        }
    }

    public override void OnDetachHand(Oculus.Interaction.Input.Hand hand)
    {
        base.OnDetachHand(hand);
        // Releasing bread hides the dish effect shown on pickup.
        if (prop.Equals(Cook_Sandwich.Bread))
        {
            GameMgr.GetInstance().dishmanager.ShowEffect(false);
        }
    }
}
