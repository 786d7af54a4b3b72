/*
 * Gates entry to the menu scene behind a trial period or a license key. Start waits for the save
 * data to finish loading. InitData then either loads the menu for a licensed install, or computes
 * the trial days and connects the keypad to InputSerial, which fills the serial fields four digits
 * at a time. ConfirmLicense posts the machine's network addresses and the dashed serial, and
 * SendPost stores the license and re-enables Start on success. LoadMenu starts the fade-then-load
 * coroutine at most once, and the SystemButton input action quits the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Text;

using System.Net.NetworkInformation;
using TMPro;

public class LicenseMgr : MonoBehaviour
{
    #region Fields
    public TextMeshProUGUI textPopupMsg;
    public GameObject uiLicense;
    public GameObject uiLoading;
    public GameObject uiPopup;
    public KeyPad keypad;

    public GameObject objNoLicense;
    public GameObject objLicensed;
    public Button btnStart;

    public TextMeshProUGUI textLicense;

    /// <summary>
    /// True once the saved option says licensed or the server accepts a key; ShowLicense uses it to
    /// choose which panel to open.
    /// </summary>
    public bool bLicense = false;

    public string sSceneName;

    public TextMeshProUGUI[] arrTextSerial;
    /// <summary>
    /// Total digits entered across all serial fields. A digit's field index is its count divided by
    /// 4, so the 16-digit maximum spans fields 0 to 3, and arrTextSerial needs at least four
    /// entries.
    /// </summary>
    int nCntInputSerial = 0;
    int nMaxCntSerial = 16;

    /// <summary>
    /// The {0} placeholder receives the remaining trial days computed in InitData.
    /// </summary>
    string msgLicenseFree = "라이선스 정보(무료체험 {0}/7일)";
    string msgLicensePaid = "라이선스 정보(정식 라이센스)";

    Dictionary<string, string> request = new Dictionary<string, string>();
    string url;

    /// <summary>
    /// In seconds; it is truncated to an int when applied to the web request.
    /// </summary>
    float timeout = 10.0f;

    /// <summary>
    /// Holds the menu-loading coroutine once it has started, so LoadMenu can refuse a second start
    /// when both the delayed Invoke and the start button fire.
    /// </summary>
    IEnumerator LoadScene;

    #region IA System

    public InputActionAsset inputActionAsset;
    InputAction pauseKey;

    #endregion IA System
    #endregion Fields

    void Start()
    {               
        StartCoroutine(CheckLogic());
    }

    /// <summary>
    /// The input asset must contain a System Popup map with a SystemButton action, and OnDisable
    /// relies on pauseKey having been set here.
    /// </summary>
    void OnEnable()
    {
        // Initialize and enable input action map
        var actionMap = inputActionAsset.FindActionMap("System Popup");
        pauseKey = actionMap.FindAction("SystemButton");
        pauseKey.Enable();

        // Bind event handlers
        pauseKey.performed += OnEscPerformed;
    }

    void OnDisable()
    {
        // Unbind event handlers
        pauseKey.Disable();
        pauseKey.performed -= OnEscPerformed;
    }

    #region Events
    /// <summary>
    /// Bound to the SystemButton action, so pressing it quits the application at once.
    /// </summary>
    public void OnEscPerformed(InputAction.CallbackContext context)
    {
        Debug.Log("Out");

        Application.Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Keypad callback. The value DEL removes the last entered digit; any other value is appended
    /// to the field for the next digit. Example: with 5 digits entered, a new digit goes to field
    /// 5/4 = 1 and the count becomes 6.
    /// </summary>
    public void InputSerial(string value)
    {
        int nArrIdx = -1;
        string sVal;

        if (value.Equals("DEL"))
        {
            // 지울 수 있는 자릿수가 없다면
            if (nCntInputSerial == 0)
            {
                return;
            }
            else
            {
                // Finds the field that holds the last digit. Example: a count of 8 gives 8/4 = 2,
                // but the eighth digit sits in field 1, so the exact-multiple case below steps
                // back by one.
                nArrIdx = nCntInputSerial / 4;

                // 몫으로 출력칸을 판단할 경우, 4로 딱 떨어지면 몫의 결과는 출력칸보다 높아지므로
                if (nCntInputSerial % 4 == 0)
                {
                    nArrIdx--;
                }

                sVal = arrTextSerial[nArrIdx].text;

                // If the target field is already empty, nothing is removed and the count is left
                // unchanged.
                if (sVal.Length == 0)
                {
                    return;
                }

                sVal = sVal.Substring(0, sVal.Length - 1);

                nCntInputSerial--;

                arrTextSerial[nArrIdx].text = sVal;
            }               
        }
        else
        {
            // Stops at 16 digits so the field index never reaches 4.
            if (nCntInputSerial == nMaxCntSerial)
            {
                return;
            }

            nArrIdx = nCntInputSerial / 4;

            int nValue = int.Parse(value);
            sVal = arrTextSerial[nArrIdx].text;
            sVal += value;

            nCntInputSerial++;

            arrTextSerial[nArrIdx].text = sVal;
        }
    }
    #endregion Events


    #region User Methods

    /// <summary>
    /// Reads the registration date saved under LCDate, which must parse as a date or Parse throws.
    /// Remaining days are 7 minus the whole days elapsed. Example: 3 days and 5 hours ago gives
    /// Days = 3, so 4 days remain.
    /// </summary>
    void InitData()
    {
        DateTime currentTime = System.DateTime.Now;
        string sRegistDate = PlayerPrefs.GetString("LCDate");
        DateTime registDate = System.DateTime.Parse(sRegistDate);

        TimeSpan timeDifference = currentTime - registDate;

        int nRemainingDate = 7 - timeDifference.Days;

        bLicense = Lorvetix.SaveData.GetOption(Lorvetix.Setting.License);

        if (bLicense == false)
        {
            // Only 1 to 7 remaining days show the trial text. Example: 8 days elapsed gives -1,
            // and a future registration date gives more than 7; both disable the start button.
            if(nRemainingDate <= 7 && nRemainingDate > 0)
            {
                textLicense.text = string.Format(msgLicenseFree, nRemainingDate);
            }
            else
            {
                btnStart.interactable = false;
            }

            // The keypad is wired only for unlicensed installs, sending every key press to
            // InputSerial.
            keypad.Init();
            keypad.SetInput(InputSerial);
        }
        else
        {
            textLicense.text = msgLicensePaid;
            // A licensed install moves to the menu after one second without waiting for the start
            // button.
            Invoke("LoadMenu", 1f);
        }
    }

    public void BtnStart()
    {
        LoadMenu();
    }
    #endregion User Methods


    #region Loading

    /// <summary>
    /// InitData reads options from the save data singleton, so it is held back until that singleton
    /// reports it has loaded.
    /// </summary>
    IEnumerator CheckLogic()
    {
        yield return new WaitUntil(() => { return Lorvetix.SaveData.Instance.bInit; });
        // 설정 정보가 정상적으로 로드되면

        InitData();
    }

    /// <summary>
    /// Waits one fixed update, then loads sSceneName from the fade's completion callback, so the
    /// scene switches only after the fade has run for its full time.
    /// </summary>
    IEnumerator LoadSceneMenu()
    {
        yield return new WaitForFixedUpdate();

        OVRScreenFadeCustom.instance.FadeIn(delegate
        {
            SceneManager.LoadScene(sSceneName);
        });
    }

    void LoadMenu()
    {
        if (LoadScene != null)
        {
            return;
        }

        LoadScene = LoadSceneMenu();
        StartCoroutine(LoadScene);
    }
    #endregion Loading



    #region License Validation

    /// <summary>
    /// Shows the licensed view, or the key-entry view together with the keypad, before opening the
    /// license panel.
    /// </summary>
    public void ShowLicense()
    {
        if (bLicense)
        {
            objLicensed.SetActive(true);           
        }
        else
        {
            objNoLicense.SetActive(true);
            keypad.gameObject.SetActive(true);
        }

        uiLicense.SetActive(true);
    }

    /// <summary>
    /// The keypad is hidden only if the key-entry view was the one open.
    /// </summary>
    public void CloseLicense()
    {
        objLicensed.SetActive(false);

        if (objNoLicense.activeSelf)
        {
            keypad.gameObject.SetActive(false);
            objNoLicense.SetActive(false);
        }
        
        uiLicense.SetActive(false);
    }


    /// <summary>
    /// Joins, separated by a comma and a space, the hardware address of each non-loopback interface
    /// that is up. Interfaces that report an empty address are skipped, so with no active adapters
    /// the result is an empty string.
    /// </summary>
    public string GetMacAddresses()
    {
        StringBuilder macAddresses = new StringBuilder();

        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.OperationalStatus == OperationalStatus.Up)
            {
                PhysicalAddress address = nic.GetPhysicalAddress();

                if (address != null && address.ToString() != "")
                {
                    if (macAddresses.Length > 0)
                    {
                        macAddresses.Append(", ");
                    }

                    macAddresses.Append(address.ToString());
                }
            }
        }

        return macAddresses.ToString();
    }
    #endregion License Validation


    #region
    /// <summary>
    /// Sends the addresses and the serial as the form fields mac and license_num, and shows the
    /// loading panel until SendPost hides it.
    /// </summary>
    public void ConfirmLicense()
    {
        url = "https://license.example/license2_regist_launcher.php";

        WWWForm postData = new WWWForm();
        postData.AddField("mac", GetMacAddresses());
        postData.AddField("license_num", GetSerialNumber());

        uiLoading.SetActive(true);

        StartCoroutine(SendPost(url, postData));
    }

    public void SetPopup(bool state, string msg="")
    {
        textPopupMsg.text = msg;
        uiPopup.SetActive(state);
    }

    public void ClosePopup()
    {
        SetPopup(false);
    }

    /// <summary>
    /// Joins every serial field's text with dashes. Example: 1234, 5678, 9012 and 3456 give
    /// 1234-5678-9012-3456; partly filled fields are sent as they are.
    /// </summary>
    public string GetSerialNumber()
    {
        StringBuilder str = new StringBuilder();

        foreach (TextMeshProUGUI txt in arrTextSerial)
        {
            if (str.Length != 0)
            {
                str.Append("-");
            }

            str.Append(txt.text);
        }

        return str.ToString();
    }

    /// <summary>
    /// Posts the form's encoded bytes with a form-urlencoded header and the truncated timeout.
    /// Connection errors and HTTP errors both hide the loading panel and show the same network
    /// message.
    /// </summary>
    IEnumerator SendPost(string url, WWWForm postdata)
    {
        Dictionary<string, object> jsonResponse = new Dictionary<string, object>();

        using (UnityWebRequest request = new UnityWebRequest(url, "POST"))
        {
            request.timeout = (int)timeout;
            request.uploadHandler = new UploadHandlerRaw(postdata.data);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");

            string msg = string.Empty;

            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.ConnectionError)
            {
                msg = "서버에 연결할 수 없습니다.\n네트워크 상태를 확인해 주세요.";

                Debug.LogError("Network error: " + request.error);

                uiLoading.SetActive(false);

                SetPopup(true, msg);
            }
            else if (request.result == UnityWebRequest.Result.ProtocolError)
            {
                msg = "서버에 연결할 수 없습니다.\n네트워크 상태를 확인해 주세요.";

                Debug.LogError("HTTP error: " + request.error);

                uiLoading.SetActive(false);

                SetPopup(true, msg);
            }
            else
            {
                uiLoading.SetActive(false);
                // The result code is compared with the strings 0, 1 and 2. Any other code leaves
                // msg empty, so the popup opens with no text.
                jsonResponse = MiniJSON.Json.Deserialize(request.downloadHandler.text) as Dictionary<string, object>;

                if (jsonResponse["result"].Equals("0"))
                {
                    msg = "인증이 완료되었습니다";
                    textLicense.text = msgLicensePaid;
                    bLicense = true;
                    // Saved so that the next launch takes the licensed branch of InitData and goes
                    // straight to the menu.
                    Lorvetix.SaveData.SaveOption(Lorvetix.Setting.License, bLicense);

                    btnStart.interactable = true;
                    CloseLicense();
                }
                else if (jsonResponse["result"].Equals("1"))
                {
                    msg = "유효하지 않은 라이선스 키입니다.";
                }
                else if (jsonResponse["result"].Equals("2"))
                {
                    msg = "이미 사용 된 라이선스 키입니다.";
                }

                SetPopup(true, msg);
            }
        }
    }
    #endregion    
}
