/*
 * Drives a stack of VR popups shown on one canvas. ShowPopup hides the current top, shows the new
 * popup and pushes it, and ClosePopup pops it and shows the one beneath. A popup named Pause also
 * pauses audio and sets time scale to 0 until it is closed. The system button in the System Popup
 * action map opens that pause popup when the PauseUI setting is on and the game menu is not open.
 * Confirmation popups are built from prefabs, and each of their buttons also closes the popup. The
 * main-menu and activity exits clear all UI before returning to the theme menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine;

namespace Lorvetix
{


    public class UISystemR : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake; the static Show and OffsetMove helpers all go through it.
        /// </summary>
        public static UISystemR Instance; // Singleton instance

        public GameObject canvasMesh; // Reference to the canvas object
        public bool bActivePopup = false; // Flag to track if any popup is currently active
        public bool bFixUI = true; // Flag to control whether the UI is fixed in place or follows the player

        // Input actions for handling keyboard inputs
        public InputActionAsset inputActionAsset; // Input actions for the game
        private InputAction pauseKey; // Reference to the pause input action

        public GameObject uiPause;
        /// <summary>
        /// Only the top entry is visible; the entries beneath stay hidden until the popups above
        /// them are closed.
        /// </summary>
        private Stack<GameObject> objActive = new Stack<GameObject>(); // Stack to track active popups

        #region Constants
        /// <summary>
        /// Confirmation questions for moving to the main menu, ending the learning activity and
        /// quitting the app.
        /// </summary>
        private const string sMsgMainMenu = "메인메뉴로 이동하시겠습니까?";
        private const string sMsgExitAct = "학습활동을 종료하시겠습니까?";
        private const string sMsgExitApp = "정말 종료하시겠습니까?";
        #endregion

        #region Prefabs
        public GameObject pfbReplay;
        public GameObject pfbComplete;
        public GameObject pfbFinish;
        public GameObject pfbSelect;
        #endregion
        public GameObject Offset;
        [SerializeField] private Transform tranParent;

        /// <summary>awake</summary>
        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached for
        /// each enable cycle.
        /// </summary>
        private void OnEnable()
        {
            var uiActionMap = inputActionAsset.FindActionMap("System Popup");
            pauseKey = uiActionMap.FindAction("SystemButton");
            pauseKey.Enable();
            pauseKey.performed += OnEscPerformed;
        }


        private void OnDisable()
        {
            pauseKey.Disable();
            pauseKey.performed -= OnEscPerformed;
        }

        private void OnEscPerformed(InputAction.CallbackContext context)
        {

            Debug.Log("Pause State : " + SaveData.GetOption(Setting.PauseUI).ToString() + ", Active_MenuUI : " + GameMgr.GetInstance().Active_MenuUI);
            // Reads SaveData's cache, so SaveData's Start must have loaded the settings before the
            // button is pressed.
            if (SaveData.GetOption(Setting.PauseUI) && !GameMgr.GetInstance().Active_MenuUI)
                ShowPopup(uiPause);
        }

        /// <summary>ValidateUnityEditor</summary>
        private void OnValidate()
        {
            // Editor callback: adopts the Offset/Mesh child as the canvas mesh when it exists and
            // leaves the field unchanged otherwise.
            var offsetTransform = transform.Find("Offset/Mesh");

            if (offsetTransform != null)
                canvasMesh = offsetTransform.gameObject;
        }

        #region Common
        /// <summary>
        /// ShowPause
        /// </summary>
        public void ShowPause()
        {
            ShowPopup(uiPause);
        }

        /// <summary>Base CanvasDraw</summary>
        public void ShowPopup(GameObject popup, bool bStack = true, bool bRay = true)
        {
            // A popup that is already showing is neither pushed again nor repositioned.
            if (popup.activeSelf)
                return;

            if (popup.name.Equals("Pause"))
            {
                // Audio already paused means a pause is in effect, so a second pause popup is
                // refused.
                if (AudioListener.pause)
                    return;

                AudioListener.pause = true;
                Time.timeScale = 0;
            }

            // When the UI is not fixed, the canvas moves to the head position and turns only
            // around the vertical axis, so it stays upright in front of the player.
            if (!bFixUI)
            {
                Instance.transform.position = PhantoUtils.VR.CameraRig.Instance.CenterEyeAnchor.position;
                Vector3 rotation = PhantoUtils.VR.CameraRig.Instance.CenterEyeAnchor.rotation.eulerAngles;
                Instance.transform.rotation = Quaternion.Euler(0, rotation.y, 0);
            }

            if (objActive.Count != 0)
                objActive.Peek().SetActive(false);

            popup.SetActive(true);


            // With bStack false the popup is shown but not tracked, so ClosePopup and CloseAllUI
            // will not hide it.
            if (bStack)
                objActive.Push(popup);

            if (!bActivePopup)
                bActivePopup = true;

            if (!canvasMesh.activeSelf)
                canvasMesh.SetActive(true);
        }
        #endregion

        #region SystemPopup
        private void MakePopup(GameObject popup, string subject, System.Action BtnLeft = null, System.Action BtnRight = null)
        {
            // Delegate += appends ClosePopup after the given action, so the action runs first and
            // then the popup closes; a button given no action only closes the popup.
            if (BtnLeft == null)
                BtnLeft = ClosePopup;
            else
                BtnLeft += ClosePopup;

            if (BtnRight == null)
                BtnRight = ClosePopup;
            else
                BtnRight += ClosePopup;

            // Creates a new instance under tranParent on every call, and the prefab must carry a
            // UIMiniPopup component.
            UIMiniPopup mini = Instantiate(popup, tranParent).GetComponent<UIMiniPopup>();
            mini.SetPopup(subject, BtnLeft, BtnRight);
            ShowPopup(mini.gameObject);
        }

        public static void ShowReplayPopup(string subject, System.Action BtnLeft = null, System.Action BtnRight = null)
        {
            Instance.MakePopup(Instance.pfbReplay, subject, BtnLeft, BtnRight);
        }

        public static void ShowCompletePopup(string subject, System.Action BtnLeft = null, System.Action BtnRight = null)
        {
            Instance.MakePopup(Instance.pfbComplete, subject, BtnLeft, BtnRight);
        }

        public static void ShowFinishPopup(string subject)
        {
            // The left button goes to the main menu, and its appended ClosePopup then finds the
            // stack already emptied and does nothing; the right button only closes the popup.
            Instance.MakePopup(Instance.pfbFinish, subject, Instance.BackToMain);
        }

        public void ShowMainPopup()
        {
            Instance.MakePopup(Instance.pfbSelect, sMsgMainMenu, Instance.BackToMain);
        }

        public void ShowExitAct()
        {
            Instance.MakePopup(Instance.pfbSelect, sMsgExitAct, Instance.BackToAct);
        }

        public void ShowExitApp()
        {
            Instance.MakePopup(Instance.pfbSelect, sMsgExitApp, Instance.ExitApp);
        }
        #endregion

        #region RemovePopup
        public void CloseAllUI()
        {
            // A do-while loop peeks before any check, and Peek on an empty Stack throws
            // InvalidOperationException, so at least one popup must be stacked. Audio and time
            // scale are restored whether or not a pause was shown.
            do
            {
                objActive.Peek().SetActive(false);
                objActive.Pop();
            } while (objActive.Count != 0);

            bActivePopup = false;

            AudioListener.pause = false;
            Time.timeScale = 1;

            if (canvasMesh.activeSelf)
                canvasMesh.SetActive(false);
        }

        public void ClosePopup()
        {
            if (objActive.Count != 0)
            {
                GameObject obj_Clear = objActive.Peek();

                // Audio and time are restored only when the popup being closed is the pause popup.
                if (obj_Clear.name.Equals("Pause"))
                {
                    AudioListener.pause = false;
                    Time.timeScale = 1;
                }

                objActive.Pop();
                obj_Clear.SetActive(false);

                if (objActive.Count != 0)
                {
                    GameObject obj_Prev = objActive.Peek();

                    // Shows the popup beneath again, which ShowPopup hid when it stacked the one
                    // just closed.
                    if (obj_Prev != null && !obj_Prev.activeSelf)
                    {
                        obj_Prev.SetActive(true);
                    }
                }
                else
                {
                    // With the stack empty, no popup remains, so the flag clears and the canvas
                    // hides.
                    bActivePopup = false;

                    if (canvasMesh.activeSelf)
                        canvasMesh.SetActive(false);
                }
            }
        }

        public void ExitApp()
        {
            Application.Quit();
        }

        public void BackToAct()
        {
            CloseAllUI();
            GameMgr.GetInstance().ThemaMenu();
        }

        public void BackToMain()
        {
            // -1 matches none of the GameMode constants. It is set before BackToAct, so it is
            // already in place when ThemaMenu is called.
            VRConfig.gamemode = -1;
            BackToAct();
        }


        #endregion

        /// <summary>
        /// Static shortcut that places the Offset object at the given pose.
        /// </summary>
        public static void OffsetMove(Vector3 pos, Quaternion rot)
        {
            Instance.Offset.transform.position  = pos;
            Instance.Offset.transform.rotation = rot;
        }
    }
}
