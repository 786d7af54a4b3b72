/*
 * A throwable blender cup that shows or hides its juice and switches its mesh collider to match:
 * ShowWater turns the water on and the collider off, and SetEmpty(true) does the reverse. In game
 * mode 1, repositioning empties a filled cup and makes it grabbable first, and an immediate
 * reposit is skipped while water shows. One second after Start, the effect objects are looked up
 * by their scene paths.
 */
using UnityEngine;

using Oculus.Interaction;
using Oculus.Interaction.Grab.GrabSurfaces;
using Oculus.Interaction.Input;

public class blender_cup : ThrowObject
{
    bool restart = false;
    bool isEmpty = false;

    public GameObject objEmitter;
    public GameObject objWater;
    public MeshRenderer waterRenderer;
    public Material[] matColor;

    [SerializeField]
    GameObject objParticle;

    public blender_trigger_new trigger;

    [SerializeField]
    Collider meshcoll;




    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        // Runs one second after Start; if the effect paths do not exist by then, Find leaves the
        // fields null.
        Invoke("Set_Effect", 1f);
    }

    public void TurnOn_Throwable()
    {
    }

    public override void EarnComponent()
    {
        // Makes the cup grabbable again and hands it back to physics by clearing isKinematic.
        interactable.enabled = true;
        rigid.isKinematic = false;
    }


    public void TurnOn_Switch()
    {
        ReleaseComponent();
    }

    void Set_Effect()
    {
        objEffect = GameObject.Find("Cook/Cook_Juice/blender/Effect");
        objNextEffect = GameObject.Find("Cook/Cook_Juice/glass_trigger/Effect");
    }

    public override void OnDetachHand(Hand hand)
    {
        base.OnDetachHand(hand);
    }

    // RestartZone sends this for the cup brought to it at step 6: the cup is emptied and goes back.
    public void Restart()
    {
        SetEmpty(true);
        Reposit();
    }

    public override void ImmediatelyReposit()
    {
        // A cup that holds juice is not snapped back by an immediate reposit.
        if (!objWater.activeSelf)
        {
            base.ImmediatelyReposit();
        }
    }


    public override void Reposit()
    {
        if (VRConfig.gamemode == 1) // max
        {
            // In mode 1 a filled cup is emptied and made grabbable before the base reposit runs.
            if (objWater.activeSelf)
            {
                SetEmpty(true);
                EarnComponent();
            }

            base.Reposit();
        }
        else
        {
            base.Reposit();
        }
    }

    public void ShowWater()
    {
        objWater.SetActive(true);

        // The mesh collider stays off while water shows and comes back on when SetEmpty(true)
        // clears it.
        meshcoll.enabled = false;
    }

    public void SetEmpty(bool state)
    {
        isEmpty = state;
        // SetEmpty(false) only records the flag and leaves the water and collider as they are.
        if (state)
        {
            objParticle.SetActive(false);
            objWater.SetActive(false);

            meshcoll.enabled = true;
        }
    }
}
