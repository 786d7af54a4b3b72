/*
 * Controls a grabbable object built on the Oculus Interaction components. Start caches its
 * Grabbable and Rigidbody, records its starting pose, and looks up optional child objects named
 * Effect, HoverEffect and HoldCollider. Grab and release callbacks track whether the object is
 * held, switch the hint and next-item markers, and call GameMgr. Reposit returns the object to its
 * starting pose one second after it is dropped, unless it is picked up again. The removal methods
 * switch off grabbing and physics to different degrees, and some of them can be run later by name
 * through Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using Oculus.Interaction.Input;




public class ThrowObject : MonoBehaviour
{
    protected bool isSuccess;

    public bool isDelivery;


    /// <summary>
    /// Defaults to -1; it is hidden in the Inspector but other scripts can still set it.
    /// </summary>
    [HideInInspector]
    public int nFoodNum = -1;

    [SerializeField]
    private bool isSilsup;


    //----------------------------------------------------------
    //
    //          스크립트 동작
    //
    //----------------------------------------------------------
    #region 기본 동작


    public virtual bool GetSuccess() { return isSuccess; }

    public virtual void SetSuccess(bool state) { isSuccess = state;  }


    /// <summary>
    /// The shared next-item effect is switched off first, then RemoveAllComponent disables
    /// grabbing, physics and colliders.
    /// </summary>
    private void OnDestroy()
    {
        if (objGameNextEffect != null)
        {
            objGameNextEffect.SetActive(false);
        }

        RemoveAllComponent();
    }

    protected bool isAttach;

    protected bool isCollision;

    protected GameObject objHoldColl;

    // 최초 초기화
    public virtual void Start()
    {

        // Most methods below read the cached Grabbable and Rigidbody, so they need Start to have
        // run first.
        GetComponent();

        // When this flag is set, any objGameNextEffect assigned in the Inspector is replaced by
        // the common effect from GameMgr.
        if (isGameNextEffect)
        {
            objGameNextEffect = GameMgr.GetInstance().objCommonNextEffect;
        }


        // 오브젝트 위치 기억
        oldPosition = transform.position;
        // This pose is where Reposit and ImmediatelyReposit send the object, so any move made
        // before Start runs changes that return point.
        oldRotation = transform.rotation;

        // Each child lookup matches an exact name among direct children only, and a missing child
        // leaves its field null, which the methods that use it check for.
        Transform child = gameObject.transform.Find("Effect");

        if (child != null)
        {
            objEffect = child.gameObject;
        }
        else
        {
            objEffect = null;
        }

        Transform child_hover = gameObject.transform.Find("HoverEffect");

        if (child_hover != null)
        {
            objHoverEffect = child_hover.gameObject;
        }


        Transform child_holdcoll = gameObject.transform.Find("HoldCollider");
        if (child_holdcoll != null)
        {
            objHoldColl = child_holdcoll.gameObject;
        }


        // Only a collider on this object itself is kept here, and the removal methods below look
        // colliders up again.
        coll_new = GetComponent<Collider>();


    }

    #endregion 기본 동작


    //----------------------------------------------------------
    //
    //          컴포넌트 개량
    //
    //----------------------------------------------------------
    #region Silsup 컨트롤

    // 실습모드 갔다왔다
    public void SetSilsup()
    {
        // Silsup mode only switches off the Grabbable; physics, colliders and effects stay as they
        // are.
        Grabbable interGrab = GetComponent<Grabbable>();

        if (interGrab != null)
        {
            interGrab.enabled = false;
        }
    }

    // 실습모드 갔다왔다
    public void ReleaseSilsup()
    {

        Debug.Log("ReleaseSilsup: " + name);

        Grabbable interGrab = GetComponent<Grabbable>();

        if (interGrab != null)
        {
            interGrab.enabled = true;
        }


        // Reads the Grabbable and Rigidbody again so that later calls use the components present
        // now.
        GetComponent();


    }

    #endregion Silsup 컨트롤


    //----------------------------------------------------------
    //
    //          컴포넌트 개량
    //
    //----------------------------------------------------------
    #region 컴포넌트

    public virtual void SetHoldCollider_Interval(bool state)
    {
        // Shows (true) or hides (false) the hold collider 0.5 s later.
        Invoke(state ? "ShowHoldCollider" : "HideHoldCollider", 0.5f);
    }

    /// <summary>
    /// Invoke finds the method by name, so renaming RemoveAllComponent breaks this call without a
    /// compile error.
    /// </summary>
    public virtual void RemoveAllComponent_Interval()
    {
        Invoke("RemoveAllComponent", 0.5f);
    }




    /// <summary>
    /// These wrappers have no parameters, which lets SetHoldCollider_Interval call them through
    /// Invoke.
    /// </summary>
    public virtual void ShowHoldCollider()
    {
        SetHoldCollider(true);
    }

    public virtual void HideHoldCollider()
    {
        SetHoldCollider(false);
    }

    /// <summary>
    /// Works like RemoveAllComponent, except that colliders stay enabled, any Interactive_Hover is
    /// kept, and the Rigidbody is destroyed after 0.5 s instead of at once.
    /// </summary>
    public virtual void RemoveAllComponent_NoColiider()
    {

        // 상호작용 막기
        if (interactable != null)
        {
            interactable.enabled = false;


            // The kinematic locker is removed only when a Grabbable was cached, because the lookup
            // sits inside that check.
            RigidbodyKinematicLocker lockObj = GetComponent<RigidbodyKinematicLocker>();
            if (lockObj != null)
            {
                Destroy(lockObj);
            }


        }






        if (rigid != null)
        {
            Destroy(rigid, 0.5f);
        }

        // 가리키기 효과 제거
        if (objHoverEffect != null && objHoverEffect.activeSelf)
        {
            objHoverEffect.SetActive(false);
        }

        if (objEffect != null && objEffect.activeSelf)
        {
            objEffect.SetActive(false);
        }

        // 다음 물체 표시 제거
        if (objNextEffect != null && objNextEffect.activeSelf)
        {
            objNextEffect.SetActive(false);
        }
    }



    /// <summary>
    /// Nothing is destroyed here: grabbing is switched off and the Rigidbody is only made
    /// kinematic, so colliders stay active and can still be hit.
    /// </summary>
    public virtual void RemoveInteractionAndKinematic()
    {

        // 상호작용 막기
        if (interactable != null)
        {
            interactable.enabled = false;

            // The search covers the Grabbable's own object and its active children, and only the
            // first HandGrabInteractable found is disabled.
            HandGrabInteractable interactableHand = interactable.GetComponentInChildren<HandGrabInteractable>();
            if(interactableHand != null)
            {
                interactableHand.enabled = false;
            }
                       
        }
       

        if (rigid != null)
        {
            rigid.isKinematic = true;
        }

        // 가리키기 효과 제거
        if (objHoverEffect != null && objHoverEffect.activeSelf)
        {
            objHoverEffect.SetActive(false);
        }

        if (objEffect != null && objEffect.activeSelf)
        {
            objEffect.SetActive(false);
        }

        // 다음 물체 표시 제거
        if (objNextEffect != null && objNextEffect.activeSelf)
        {
            objNextEffect.SetActive(false);
        }


    }

    // 컴포넌트 모두 제거
    public virtual void RemoveAllComponent()
    {

        // 상호작용 막기
        if (interactable != null)
        {
            interactable.enabled = false;


            RigidbodyKinematicLocker lockObj = GetComponent<RigidbodyKinematicLocker>();
            if (lockObj != null)
            {
                Destroy(lockObj);
            }


            // 강조 효과 제거
            Interactive_Hover highlight = GetComponent<Interactive_Hover>();
            // Highlights are cleared before the Interactive_Hover component is destroyed, so none
            // is left switched on.
            if (highlight != null)
            {
                highlight.SetHighlightsFalse();

                Destroy(highlight);
            }
        }

        if (rigid != null)
        {
            // Unity destroys it at the end of the current frame, unlike the 0.5 s delay used by
            // the other removal methods.
            Destroy(rigid);
        }


        // 모든 컬라이더 제거
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        // GetComponentsInChildren skips inactive children by default, so a hidden HoldCollider
        // child keeps its collider enabled.
        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }

        // 가리키기 효과 제거
        if (objHoverEffect != null && objHoverEffect.activeSelf)
        {
            objHoverEffect.SetActive(false);
        }

        if (objEffect != null && objEffect.activeSelf)
        {
            objEffect.SetActive(false);
        }

        // 다음 물체 표시 제거
        if (objNextEffect != null && objNextEffect.activeSelf)
        {
            objNextEffect.SetActive(false);
        }
    }


    // 컴포넌트 제거
    public virtual void RemoveComponent()
    {
        Debug.Log("Call RemoveComponent");

        // 상호작용 막기
        if (interactable != null)
        {
            interactable.enabled = false;


            RigidbodyKinematicLocker lockObj = GetComponent<RigidbodyKinematicLocker>();
            if (lockObj != null)
            {
                Destroy(lockObj);
            }
        }

       
        // The Rigidbody is removed after 0.5 s while colliders stay enabled, so the object still
        // blocks other objects but no longer moves under physics.
        Destroy(rigid, 0.5f);

       



        // 가리키기 효과 제거
        if (objHoverEffect != null && objHoverEffect.activeSelf)
        {
            objHoverEffect.SetActive(false);
        }

        if (objEffect != null && objEffect.activeSelf)
        {
            objEffect.SetActive(false);
        }

        // 다음 물체 표시 제거
        if (objNextEffect != null && objNextEffect.activeSelf)
        {
            objNextEffect.SetActive(false);
        }
    }

    /// <summary>
    /// With true, RemoveComponent runs and the HoldCollider child is shown; with false, the
    /// EarnComponent hook runs and the child is hidden. Without that child, both values run
    /// RemoveComponent.
    /// </summary>
    public virtual void SetHoldCollider(bool state)
    {
        if (objHoldColl != null)
        {
            if (state)
            {
                RemoveComponent();
            }
            else
            {
                EarnComponent();
            }

            objHoldColl.SetActive(state);
        }
        else
        {
            RemoveComponent();
        }


    }


    #endregion 컴포넌트



    //----------------------------------------------------------
    //
    //          이펙트 효과
    //
    //----------------------------------------------------------

    #region 이펙트
  

    public virtual void OnHint()
    {
        // Marking the event as current makes OnDetachHand show the hint again after each release,
        // until FinishEvent clears the flag.
        isCurEvent = true;
        SetEffect(true);
    }

    public virtual void HideEffect()
    {
        if(objEffect != null)
        {
            objEffect.SetActive(false);
        }
    }


    /// <summary>
    /// Blinks the hint 0.5 s on and 0.5 s off. The held check runs only after each full cycle, so
    /// at least one blink always happens and the effect ends hidden.
    /// </summary>
    public virtual IEnumerator OnHintPoint()
    {
        if (objEffect == null)
        {
            yield break;
        }


        do
        {
            objEffect.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            objEffect.SetActive(false);
            yield return new WaitForSeconds(0.5f);
        } while (!isAttach);

        yield return null;
    }

    // 유도 스크립트에서 사용
    // 오브젝트의 유도를 표시/제거
    public void SetEffect(bool state)
    {
        if (objEffect == null)
        {
            return;
        }

        objEffect.SetActive(state);      
    }
    #endregion 이펙트


    #region 외부 액티브에서 호출


    // 오브젝트를 Hold 했을 때 필요한 것들
    protected Grabbable interactable;
    protected Rigidbody rigid;
    protected Collider coll_new;
    protected GameObject objEffect;
    private GameObject objHoverEffect;
    protected Coroutine cHint;
    protected bool isHover;
    private bool isMove;

    /// <summary>
    /// Call this again after grab or physics components are added or destroyed, so the cached
    /// references stay current.
    /// </summary>
    public void GetComponent()
    {
        interactable = GetComponent<Grabbable>();
        rigid = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Hand grab 컨트롤러를 잡을 때 호출된다
    /// </summary>
    /// <param name="hand"></param>
    public virtual void OnPickHand(Handedness hand)
    {
        isMove = true;
        isAttach = true;

        // Picking the object up hides the hint; OnDetachHand shows it again only while the event
        // is current.
        HideEffect();


        // Any component on this object with an OnPickSound method receives the message, and
        // DontRequireReceiver prevents an error when no component has one.
        gameObject.SendMessage("OnPickSound", SendMessageOptions.DontRequireReceiver);


        if (objGameNextEffect != null)
        {
            objGameNextEffect.SetActive(true);
        }


        if (VRConfig.gamemode == 0)     // 게임 모드일 경우
        {
            GameMgr.GetInstance().PickUp(gameObject, hand);
        }
    }

    /// Ray을 사용한 컨트롤러를 잡을 때 호출된다
    public void OnPickHand()
    {
        // Ray grabs carry no hand, so they are reported as the left hand.
        OnPickHand(Handedness.Left);
    }


    // 오브젝트를 놨을 때 호출됨
    public virtual void OnDetachHand(Hand hand)
    {
        isAttach = false;
        isHover = false;

        if (isCurEvent)
        {
            SetEffect(true);
        }

        if (objGameNextEffect != null)
        {
            objGameNextEffect.SetActive(false);
        }

        // Clears the flag set by NextEffect, but objNextEffect itself stays visible.
        isNext = false;

        // Unlike PickUp, this call runs in every game mode.
        GameMgr.GetInstance().DetachFromHand(gameObject, hand);
    }

    /// Ray을 사용한 컨트롤러를 놨을 때 호출된다
    public void OnDetachHand()
    {
        // Ray releases pass a null Hand to the overload.
        OnDetachHand(null);
    }

    // 최초 위치 기억
    protected Vector3 oldPosition;
    protected Quaternion oldRotation;

    protected bool isReposit;

    // 위치 초기화
    public virtual void Reposit()
    {

        // The flag stops repeated calls during the 1 s delay from starting more coroutines. It is
        // cleared only when the move finishes or is dropped for a held item.
        if (isReposit == false)
        {
            isReposit = true;

            StartCoroutine(PlayReposit());
        }
    }


    /// <summary>
    /// Moves the object back at once. Motion is zeroed and the body put to sleep before the pose is
    /// set, then woken, so it starts at rest. The Grabbable is re-enabled at the end even if it was
    /// off before, and isReposit is left unchanged, so a pending PlayReposit still runs.
    /// </summary>
    public virtual void ImmediatelyReposit()
    {
        rigid.linearVelocity = Vector3.zero;// 물리적 속도 제거
        rigid.angularVelocity = Vector3.zero;// 물리적 회전 속도 제거
        rigid.Sleep();

        if (interactable != null)
        {
            interactable.enabled = false;
        }

        transform.position = oldPosition;// 오일려준 위치로 이동
        transform.rotation = oldRotation;

        if (interactable != null)
        {
            interactable.enabled = true;
        }

        isMove = false;
        rigid.WakeUp();
    }

    /// <summary>
    /// 오브젝트 위치 초기화
    /// </summary>
    protected virtual IEnumerator PlayReposit()
    {

        // Does nothing unless Reposit set the flag first.
        if (isReposit == true)
        {
            // Example: if the object is dropped at t = 0, it jumps back at about t = 1 s unless it
            // is grabbed again in between.
            yield return new WaitForSeconds(1f);

            // An item taken in a hand again during the delay stays there.
            if (isAttach)
            {
                isReposit = false;
                yield break;
            }

            rigid.linearVelocity = Vector3.zero;// 물리적 속도 제거
            rigid.angularVelocity = Vector3.zero;// 물리적 회전 속도 제거
            rigid.Sleep();


            transform.position = oldPosition;// 오일려준 위치로 이동
            transform.rotation = oldRotation;


            isMove = false;
            rigid.WakeUp();

            isReposit = false;
        }


    }

    // 오브젝트 고정 기능
    public void FixedPosition()
    {
        // The cache is refreshed first, so this works even before Start, as long as both a
        // Grabbable and a Rigidbody are present.
        GetComponent();

        interactable.enabled = false;
        rigid.isKinematic = true;
    }

    // 오브젝트 Runtime 움직임 방지 & XYZ축 움직임 방지
    public void FreezePos()
    {
        rigid.constraints = RigidbodyConstraints.FreezeAll;
    }

    public void MeltPos()
    {
        // Clears every constraint, including any set in the Inspector, not only the ones set by
        // FreezePos.
        rigid.constraints = RigidbodyConstraints.None;
    }

    // 다음 물체 효과
    protected bool isNext;
    [SerializeField]
    protected GameObject objNextEffect;

    public bool isGameNextEffect;
    public GameObject objGameNextEffect;

    public virtual void NextEffect()
    {
        Debug.Log("***** NextEffect called *****");

        // The hint is hidden so that only the next-item marker shows, and OnDetachHand clears this
        // flag again.
        isNext = true;
        HideEffect();

        if (objNextEffect != null)
        {
            objNextEffect.SetActive(true);
        }
    }

    // 이벤트 종료
    protected bool isCurEvent;
    public virtual void FinishEvent()
    {
      
        Debug.Log("finish");
        // With the flag cleared, OnDetachHand no longer shows the hint again. All three markers
        // are hidden, but the hover effect is left as it is.
        isCurEvent = false;

        if (objEffect != null)
        {
            objEffect.SetActive(false);
        }

        if (objNextEffect != null)
        {
            objNextEffect.SetActive(false);
        }

        if (objGameNextEffect != null)
        {
            objGameNextEffect.SetActive(false);
        }

    }

    // Hover 효과 포함 체크
    private bool IsHoverObject()
    {
        if (objHoverEffect == null)
        {
            return false;
        }

        return true;
    }


    // 레이캐스트 위에 올라갔을 때
    public virtual void OnHover()
    {
        if (IsHoverObject() == true)
        {
            // Hover feedback appears only while grabbing is enabled, so objects whose Grabbable
            // was switched off show none.
            if (interactable.enabled == true)
            {
                objHoverEffect.SetActive(true);
            }
        }

    }

    // 레이캐스트에서 벗어났을 때
    public virtual void OnRelease()
    {
        if (IsHoverObject() == true)
        {
            // Hiding is also skipped while grabbing is off; the removal methods hide the hover
            // effect themselves.
            if (interactable.enabled == true)
            {
                objHoverEffect.SetActive(false);
            }
        }
    }

    #endregion 외부 액티브에서 호출


    #region Interval 관련

    public virtual void ReleaseInteractive()
    {
        interactable.enabled = false;
    }

    /// <summary>
    /// Makes the object inert like RemoveInteractionAndKinematic, but leaves the hint, the
    /// next-item marker and any HandGrabInteractable unchanged.
    /// </summary>
    public virtual void ReleaseComponent()
    {
        interactable.enabled = false;
        rigid.isKinematic = true;

        if (objHoverEffect != null && objHoverEffect.activeSelf)
        {
            objHoverEffect.SetActive(false);
        }
    }

    /// <summary>
    /// An empty hook that SetHoldCollider(false) calls; subclasses can override it to act when the
    /// hold collider is hidden.
    /// </summary>
    public virtual void EarnComponent()
    {

    }


    public virtual void ReleaseComponent_Interval(float time)
    {
        Invoke("ReleaseComponent", time);
    }

    #endregion Interval 관련
}
