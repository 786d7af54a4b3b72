/*
 * Holds serialized references to a pause canvas, the pause menu's CanvasGroup, and continue and
 * end popups, along with private flags, an interactor, a canvas transform and a coroutine handle;
 * it has no methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{    
    #region Fields
    [SerializeField]
    GameObject PointableCanvas_pause;

    [SerializeField]
    CanvasGroup  Pause_Menu; // 일시정지 메뉴
    
    [SerializeField]
    GameObject Pop_pause; // 계속하기 팝업

    [SerializeField]
    GameObject Pop_end; // 종료하기 팝업
    
    private bool _isPause; // UI 관리
    private bool _isClick; // UI 관리
    private bool _isMove; // UI 관리

    private bool _saveState;

    private GameObject ControllerRayInteractor;

    Transform canvas;

    IEnumerator cor_delay;
    
    #endregion
}
