/*
 * A drop target that checks what lands on it. A base target sends the object GameMgr is currently
 * moving back with Reposit. A named slot accepts an object whose name is part of its own name: it
 * destroys that object and disables its own collider, and it sends anything else back. In PRACTICE
 * mode each outcome is reported to GameMgr as success or failure.
 */
using UnityEngine;

public class DropEvent : MonoBehaviour
{
    #region Variables
    public bool isBase;
    protected bool isBaseCheck;

    private Renderer render;
    protected Collider coll;
    protected GameObject objEffect;
    #endregion

    #region EmptyFunction
    /// <summary>
    /// objEffect stays null when there is no child named Effect. OnHint and HideEffect use it
    /// directly, so targets that show hints need that child.
    /// </summary>
    protected virtual void Start()
    {
        render = GetComponent<Renderer>();
        coll = GetComponent<Collider>();

        Transform trans = this.gameObject.transform.Find("Effect");
        if (trans != null)
        {
            objEffect = trans.gameObject;
        }
        else
        {
            objEffect = null;
        }
    }
    #endregion

    #region CallBackFunction
    /// <summary>
    /// The move status is copied every frame, so collision handling reads the latest value.
    /// </summary>
    void Update()
    {
        isBaseCheck = GameMgr.GetInstance().GetMoveObjStatus();
    }

    public virtual void OnHint()
    {
        objEffect.SetActive(true);
    }

    public virtual void HideEffect()
    {
        objEffect.SetActive(false);
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (isBase)
        {
            if (this.isBaseCheck)
            {
                GameMgr game = GameMgr.GetInstance();

                // The match is by name, so any object that shares the moving object's name is sent
                // back.
                if (collision.gameObject.name.Equals(game.GetMoveObject().name))
                {
                    collision.transform.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);

                    if(VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
                    {
                        GameMgr.GetInstance().FailPlay();
                    }
                }
            }
        }
        else
        {
            GameMgr game = GameMgr.GetInstance();

            // The slot's own name must contain the dropped object's name; for example, a slot
            // named Slot_Tomato accepts an object named Tomato.
            if (this.gameObject.name.Contains(collision.gameObject.name))
            {
                // Disabling the collider stops any further drops on this slot after the first
                // match.
                coll.enabled = false;

                Destroy(collision.gameObject);

                if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
                { 
                GameMgr.GetInstance().SuccessPlay();
                }
            }
            else
            {
                collision.transform.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);

                if (VRConfig.gamemode == VRConfig.GameMode.PRACTICE)
                {
                    GameMgr.GetInstance().FailPlay();
                }
            }
        }
    }
    #endregion
}
