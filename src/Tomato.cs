/*
 * A tomato that a knife cuts in two steps. A trigger hit from a grabbed object whose name contains
 * knife plays the knife effect and sound. 0.3 seconds later, Devide_Object hides this mesh, splits
 * or reveals the cutted_tomato children and reports the slice to the TomatoManager found on
 * Pre_Tomato. In multiplayer the server ignores hits, and a client sends the divide through
 * GameMgr. isCollision blocks new hits from first contact until the delayed split has run.
 */
using UnityEngine;

public class Tomato : ThrowObject
{
    [SerializeField] public bool isParent;
    public cutted_tomato[] objChild;

    [SerializeField] private GameObject knife_effect;
    TomatoManager tomato_manager;

    public Transform effect_pos;
    int slice_count= 0;
    public override void Start()
    {
        base.Start();
        // The manager is found by object name, so the scene needs an active object called
        // Pre_Tomato that carries a TomatoManager.
        tomato_manager = GameObject.Find("Pre_Tomato").GetComponent<TomatoManager>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (VRConfig.isServer && VRConfig.playmode == VRConfig.PlayMode.MULTI)
        {
            return;
        }

        if (!isCollision)
        {
            // The knife is found by looking for a Grabbable on the touching collider or its
            // parents, and its name is checked with a case-sensitive Contains.
            var weapon = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

            if (weapon != null && weapon.name.Contains("knife"))
            {
                isCollision = true;

                Destroy(Instantiate(knife_effect, effect_pos), 0.5f);
                GameMgr.GetInstance().PlayEffect(SoundEffect.Knife);
                Invoke("Devide_Object", 0.3f);

                if (!VRConfig.isServer && VRConfig.playmode == VRConfig.PlayMode.MULTI)
                {
                    GameMgr.GetInstance().SendDivide(1);
                }
            }
        }
    }

    private void Devide_Object()
    {
        GetComponent<MeshRenderer>().enabled = false;



        // First slice: child 0 splits, and children 1 and 2 are shown. Second slice: children 1
        // and 2 split. Outside PRACTICE the second slice also turns off the tomato's collider and
        // makes its body kinematic, and in PRACTICE hints appear three seconds later. Later calls
        // change no children but still notify the manager.
        switch (slice_count)
        {
            case 0:
                if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
                {
                    objChild[0].SetDivide();
                    objChild[1].ShowRenderer();
                    objChild[2].ShowRenderer();
                }
                else
                {
                    objChild[0].SetDivide();
                    objChild[1].ShowRenderer();
                    objChild[2].ShowRenderer();
                }

                slice_count++;
                break;
            case 1:
                if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
                {
                    objChild[1].SetDivide();
                    objChild[2].SetDivide();
                }
                else
                {
                    objChild[1].SetDivide();
                    objChild[2].SetDivide();
                    coll_new.enabled = false;
                    rigid.isKinematic = true;
                }

                if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
                {
                    Invoke("Effect_On", 3.0f);
                }

                slice_count++;
                break;
        }

        // Clearing the flag here, after the split, lets the next knife hit start the next slice.
        isCollision = false;

        tomato_manager.OnSlice();

    }

    /// <summary>
    /// Hints are shown in every mode except FREE, and missing children are skipped.
    /// </summary>
    void Effect_On()
    {
        if (VRConfig.gamemode != VRConfig.GameMode.FREE)
        {
            foreach (var item in objChild)
            {
                if (item != null)
                {
                    item.GetComponent<cutted_tomato>().OnHint();
                }
            }
        }

    }
}
