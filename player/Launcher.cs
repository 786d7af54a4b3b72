/*
 * Builds the launcher scene in code: a SaveData holder, an event system, an eye anchor with the
 * screen fade, and a LicenseMgr root. Its fields are filled with the labels, buttons and panels it
 * shows or hides later. The licence panel starts hidden and holds two hidden children, Licensed
 * and NoLicense. Only NoLicense carries the four serial boxes, the confirm button and, beside
 * them, the keypad. LicenseMgr is handed the main scene's name as sSceneName.
 */
using Lorvetix;
using TMPro;
using UnityEngine;
using static Host.Scene;

namespace Host
{
    /// <summary>The launcher scene: settings, the licence screen with its keypad, the fade.</summary>
    public static class Launcher
    {
        public const string Name = "Launcher";

        public static void Build()
        {
            Add<SaveData>(Obj("SaveData"));
            Add<UnityEngine.EventSystems.EventSystem>(Obj("EventSystem"));
            // The anchor has no parent and stands 1.6 m up; it carries the MainCamera tag and the
            // fade.
            GameObject eye = Obj("CenterEyeAnchor", (Transform)null, 0, 1.6f, 0);
            eye.tag = "MainCamera";
            Add<OVRScreenFadeCustom>(eye);

            GameObject root = Obj("Launcher");
            var mgr = Add<LicenseMgr>(root, ("inputActionAsset", Program.Input), ("sSceneName", MainScene.Name));
            mgr.textLicense = Label(root.transform, "LicenseInfo", "라이선스 정보");
            mgr.btnStart = Btn(root.transform, "Start", mgr, nameof(LicenseMgr.BtnStart), label: "시작");
            Btn(root.transform, "License", mgr, nameof(LicenseMgr.ShowLicense), label: "라이선스");
            Btn(root.transform, "Quit", mgr, nameof(LicenseMgr.Quit), label: "종료");

            GameObject panel = Obj("LicensePanel", root, active: false);
            mgr.uiLicense = panel;
            mgr.objLicensed = Obj("Licensed", panel, active: false);
            Label(mgr.objLicensed.transform, "Text", "정식 라이센스");
            mgr.objNoLicense = Obj("NoLicense", panel, active: false);
            GameObject serial = Obj("Serial", mgr.objNoLicense);
            // Exactly four serial boxes, Box0 to Box3, are made and stored in that index order.
            mgr.arrTextSerial = new TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++) mgr.arrTextSerial[i] = Label(serial.transform, "Box" + i);
            Btn(mgr.objNoLicense.transform, "Confirm", mgr, nameof(LicenseMgr.ConfirmLicense), label: "확인");
            Btn(panel.transform, "Close", mgr, nameof(LicenseMgr.CloseLicense), label: "닫기");

            // The keys are wired in the scene to KeyPad.OnClick with their label, as the panel
            // (and so the keypad) is hidden when LicenseMgr hooks the active keys.
            GameObject keys = Obj("KeyPad", panel, active: false);
            mgr.keypad = Add<KeyPad>(keys);
            // Eleven keys: digits 1 to 9, then 0, then DEL. Each passes its own label string to
            // OnClick, so the DEL key sends "DEL".
            foreach (string k in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "DEL" })
                Btn(keys.transform, k, mgr.keypad, nameof(KeyPad.OnClick), k, label: k);

            mgr.uiLoading = Obj("Loading", root, active: false);
            mgr.uiPopup = Obj("Popup", root, active: false);
            mgr.textPopupMsg = Label(mgr.uiPopup.transform, "Message");
            Btn(mgr.uiPopup.transform, "OK", mgr, nameof(LicenseMgr.ClosePopup), label: "확인");
        }
    }
}
