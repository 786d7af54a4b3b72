/*
 * A knife touching the pineapple reveals its cut pieces, one per stroke, and reports each slice to
 * PineappleManager. isCollision blocks new strokes until the delayed Devide_Object clears it.
 * After the last cut, the pineapple is frozen.
 */
using UnityEngine;

public class Pineapple : ThrowObject
{
    public cutted_pineapples[] objChild;

    [SerializeField]
    private GameObject knife_effect;

    private PineappleManager pineapple_manager;

    public Transform effect_pos;

    private int slice_count;

    public override void Start()
    {
        base.Start();
        pineapple_manager = GameObject.Find("Pre_Pineapple").GetComponent<PineappleManager>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (!isCollision)
        {
            Oculus.Interaction.Grabbable weapon = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();
            if (weapon && weapon.name.Contains("knife"))
            {
                isCollision = true;
                Object.Destroy(Object.Instantiate(knife_effect, effect_pos), 0.5f);
                GameMgr.GetInstance().PlayEffect(SoundEffect.Knife);
                // The knife effect and sound play first; the piece appears 0.3 seconds later.
                Invoke("Devide_Object", 0.3f);
            }
        }
    }

    private void Devide_Object()
    {
        if (VRConfig.gamemode != VRConfig.GameMode.Info)
        {
            objChild[slice_count].SetDivide();
            slice_count++;
            // The fifth stroke also reveals objChild[5], so five cuts give six pieces, matching
            // PineappleManager's six stores. objChild needs at least six entries.
            if (slice_count >= 5)
            {
                objChild[slice_count].SetDivide();
                if (VRConfig.gamemode != VRConfig.GameMode.Info)
                {
                    Invoke("Effect_On", 6f);
                }

                // Turning off the collider stops further knife triggers, so slice_count stays at
                // 5.
                coll_new.enabled = false;
                rigid.isKinematic = true;
            }
        }
        else
        {
            objChild[slice_count].SetDivide();
            slice_count++;
            if (slice_count >= 5)
            {
                objChild[slice_count].SetDivide();
                coll_new.enabled = false;
                rigid.isKinematic = true;
            }
        }

        isCollision = false;
        pineapple_manager.OnSlice();
    }

    private void Effect_On()
    {
        if (VRConfig.gamemode != VRConfig.GameMode.Info)
        {
            foreach (var item in objChild)
            {
                // Pieces already stored and destroyed by fruit_store compare equal to null and are
                // skipped.
                if (item != null)
                {
                    item.SendMessage("OnHint");
                }
            }
        }
    }
}
