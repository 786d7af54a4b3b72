/*
 * Drives the VR menu flow: Start restores nickname, play mode and game type from PlayerPrefs,
 * button indices switch panels or start a hosted game, and recipe selection starts a solo theme.
 * Transitions fade out, move the player to transPos[0] for menus or transPos[1] for play, and
 * reconfigure GameMgr. VRConfig.gamemode is the shared state: set to solo or host when play
 * begins, and reset to -1 only after a return-to-menu fade-in completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Lorvetix;
using TMPro;

public class UI_TouchEvent : MonoBehaviour
{
    public enum ButtonInfo
    {
        Solo = 0,
        Back = 1,
        Prev = 2,
        Next = 3,
        Start = 4,
        Online = 5,
        Retry = 6,
        Setting = 7,
        Exit = 8,
        ServerQuit = 9,
        Game = 10,
    }
    [SerializeField] GameObject objUI;
    [SerializeField] GameObject objMenu;
    [SerializeField] GameObject objSolo;
    [SerializeField] GameObject objSetting;
    [SerializeField] GameObject objGame;
    [SerializeField] TextMeshProUGUI textServerMsg;
    
    public Vector3[] vecPosPlayer;
    public Transform[] transPos;

    [SerializeField] private RankingManager rankManager;
    [SerializeField] private TextMeshProUGUI[] textMenuUI;
    [SerializeField] private TextMeshProUGUI[] textSettingUI;
    [SerializeField] private TextMeshProUGUI[] textSingleUI;   

    /// <summary>
    /// True while either the root UI or the ranking screen is visible, so an open ranking counts as
    /// being in the menu.
    /// </summary>
    public bool Active_MenuUI
    {
        get { return (objUI.activeSelf || rankManager.objScreen.activeSelf);}
    }

    /// <summary>
    /// Each missing setting gets a default that is also written and saved, so later launches read
    /// the stored value; the RankingScore key is deleted on every start.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("nickname"))
        {
            VRConfig.nickname = PlayerPrefs.GetString("nickname");
        }
        else
        {
            VRConfig.nickname = "Student1";
            PlayerPrefs.SetString("nickname", "Student1");
            PlayerPrefs.Save();
        }
        
        // play mode
        if (PlayerPrefs.HasKey("playmode"))
        {
            VRConfig.playmode = PlayerPrefs.GetInt("playmode");
        }
        else
        {
            VRConfig.playmode = 0;
            PlayerPrefs.SetInt("playmode", 0);
            PlayerPrefs.Save();
        }

        // game type
        if (PlayerPrefs.HasKey("gametype"))
        {
            VRConfig.gametype = PlayerPrefs.GetInt("gametype");
        }
        else
        {
            VRConfig.gametype = 0;
            PlayerPrefs.SetInt("gametype", 0);
            PlayerPrefs.Save();
        }
        PlayerPrefs.DeleteKey("RankingScore");
    }
   
    private void OnDisable() {
        if (objSolo.activeInHierarchy)
        {
            objSolo.SetActive(false);
        }
        if(objMenu.activeInHierarchy)
        {
            objMenu.SetActive(true);
        }
    }

    /// <summary>
    /// index is compared against ButtonInfo values; Prev, Next, Start, Online and Retry have no
    /// case, and ServerQuit's case is empty, so those leave everything unchanged.
    /// </summary>
    public void BtnEvent(int index)
    {
        switch(index)
        {
            case (int)ButtonInfo.Solo:
                objMenu.SetActive(false);
                // When playmode is not 0 the menu is hidden and no panel replaces it.
                if(VRConfig.playmode == 0)
                {
                    objSolo.SetActive(true);
                }
                break;          
            case (int)ButtonInfo.Game:
                objMenu.SetActive(false);
                // The mode switch, panel hide and coroutine start all wait for the fade-out to
                // finish; the coroutine is started by name, so the string must match the method
                // OnGame.
                OVRScreenFadeCustom.instance.FadeOut(() => {
                    VRConfig.gamemode = GameMode.GAMEMODE_HOST;
                    InitUI();
                    StartCoroutine("OnGame");
                });
                break;
            case (int)ButtonInfo.Back:
                objSolo.SetActive(false);
                objSetting.SetActive(false);
                objMenu.SetActive(true);
                break;
            case (int)ButtonInfo.Exit:
                Application.Quit();
                break;
            case (int)ButtonInfo.Setting:
                objMenu.SetActive(false);
                objSetting.SetActive(true);
                break;
            case (int)ButtonInfo.ServerQuit:
                break;
        }

    }
    
    // 메뉴 항목 선택 => 게임 테마 번호 바뀜.
    public void OnSelectRecipe(int themaNo)
    {
        // The chained assignment stores the same theme number in VRConfig.sceneno and in GameMgr's
        // current theme before the theme is started.
        VRConfig.sceneno = GameMgr.GetInstance().nCurThemaNo = themaNo;
        GameMgr.GetInstance().AllStopEffect();
        InitUI();
        OnStudy();
    }

    public void ShowRankUI(int score)
    {
        rankManager.ShowRankUI(score);
    }

    public void CloseRankUI()
    {
        rankManager.CloseRankUI();
    }

    void OnStudy()
    {
        VRConfig.gamemode = GameMode.GAMEMODE_SOLO;
        // Solo mode is set before fading; once the screen is dark, the player moves to the play
        // spot and the theme starts, with no fade-in issued here.
        OVRScreenFadeCustom.instance.FadeOut(() => {
            var player = GameObject.Find("Player");
            if (player != null)
            {
                player.gameObject.transform.position = transPos[1].localPosition;
                player.gameObject.transform.rotation = transPos[1].localRotation;
            }
            GameMgr.GetInstance().ui_upgrade.ShowCafe(0);
            GameMgr.GetInstance().StartThema();
        });
    }

    IEnumerator OnGame()
    {
        yield return new WaitForSeconds(1.0f);

        var player = GameObject.Find("Player");
        if (player != null)
        {
            player.gameObject.transform.position = transPos[1].localPosition;
            player.gameObject.transform.rotation = transPos[1].localRotation;
        }
        // The old cook is destroyed and the dish list cleared before SpawnCook, so the previous
        // cook and its dishes do not carry into the new game.
        Destroy(GameObject.Find("Cook"));

        GameMgr.GetInstance().dishmanager.lst_Dish.Clear();
        GameMgr.GetInstance().SpawnCook();
        objGame.SetActive(true);
        GameMgr.GetInstance().ui_upgrade.ShowCafe(0);
        GameMgr.GetInstance().GetPlayer().CurrentLimitTimer = 300;

        // The limit timer is already set to 300 when this fade-in begins, and GameMgr.PlayGame
        // runs only after the fade-in completes.
        OVRScreenFadeCustom.instance.FadeIn(() => {

            GameMgr.GetInstance().PlayGame();

        });
    }

    public void OnMove_Menu()
    {
        StartCoroutine("OnMenuUI");
    }

    public void OnMainMenu()
    {
        if (objMenu.activeSelf)
        {
            return;
        }

        StartCoroutine(OnMainMenuUI());
    }

    IEnumerator OnMainMenuUI()
    {
        yield return new WaitForSeconds(1.0f);
        // Re-checked after the one-second wait, so the transition is skipped if the menu opened
        // during the delay as well as before it.
        if (objMenu.activeSelf)
        {
            yield break;
        }
        GameMgr.GetInstance().AllStopEffect();
        var player = GameObject.Find("Player");
        if (player != null)
        {
            player.gameObject.transform.position = transPos[0].localPosition;
            player.gameObject.transform.rotation = transPos[0].localRotation;
        }
        if (!objUI.activeSelf)
        {
            objUI.SetActive(true);
        }
        objMenu.SetActive(true);

        // gamemode becomes -1 only once the fade-in finishes, so mode checks still see the
        // previous mode until then.
        OVRScreenFadeCustom.instance.FadeIn(() => { VRConfig.gamemode = -1; });
    }

    IEnumerator OnMenuUI()
    {
        yield return new WaitForFixedUpdate();

        var player = GameObject.Find("Player");
        if (player != null)
        {
            player.gameObject.transform.position = transPos[0].localPosition;
            player.gameObject.transform.rotation = transPos[0].localRotation;
        }

        // gamemode is read before it is reset, so players leaving a solo or study session land on
        // the solo panel and others on the main menu; the fade-in then waits four more seconds.
        if(VRConfig.gamemode == GameMode.GAMEMODE_SOLO || VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
        {
            if (!objUI.activeSelf)
            {
                objUI.SetActive(true);
            }
            objSolo.SetActive(true);
        }
        else
        {
            if (!objUI.activeSelf)
            {
                objUI.SetActive(true);
            }
            objMenu.SetActive(true);
        }

        yield return new WaitForSeconds(4.0f);
        OVRScreenFadeCustom.instance.FadeIn(() => { VRConfig.gamemode = -1; });
    }

    // Prefab UI 초기화.
    public void InitUI()
    {
        // Hides the menu, solo panel and root UI; the setting and game panels are left as they
        // are.
        objMenu.SetActive(false);
        objSolo.SetActive(false);
        objUI.SetActive(false);
       
    }

    void DrawUI()
    {
        if (!objUI.activeSelf)
        {
            objUI.SetActive(true);
        }
        GameMgr gameMgr = GameMgr.GetInstance();
    }

}
