/*
 * Keeps a high-score table in PlayerPrefs and shows it after a run. Start loads the table, writing
 * a default one first when none is stored. ShowRankUI builds a record for the finished run and
 * starts Sort, which inserts the record through SortOrder, saves the table if it changed, then
 * draws every row and the player's own row. PlayRegame fades out, clears delivered dishes,
 * respawns the cook and restarts play; OnButton_Yes leaves for the theme menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class RankingManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI[] textStaticField;

    private const int MAX_COUNT = 10;
    [SerializeField] private RankingInfo[] rankInfo;
    [SerializeField] private RankingInfo myRankInfo;
    private RankData[] rRankData;

    private bool isSort;
    private int nChangeCnt;
    [SerializeField] public GameObject objScreen;

    private RankData myData = new RankData();
    private bool isRegame;
    private string strCountMsg = "{0}초 뒤 게임이 시작됩니다.";

    [SerializeField] private TextMeshProUGUI txtExplain;

    [SerializeField] private RankingPopup popup;
    private void Start()
    {
        string strRankData = PlayerPrefs.GetString("RankingScore");
        if (strRankData == null || strRankData == string.Empty)
        {
            MakeDefaultData();
            return;
        }
        rRankData = Serializer.Deserialize<RankData[]>(strRankData);
    }

    private void OnDisable()
    {
        txtExplain.text = "화면에 컨트롤러 버튼을 누르면 영업이 재 시작 됩니다.";
        isRegame = false;
    }

    /// <summary>
    /// Writes five rows numbered 1 to 5 under "RankingScore", then calls Start again so the new
    /// table is loaded into rRankData.
    /// </summary>
    private void MakeDefaultData()
    {
        string strRankData = PlayerPrefs.GetString("RankingScore");
        if (strRankData == null || strRankData == string.Empty)
        {
            RankData[] row = new RankData[5];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = new RankData();
                row[i].order = i + 1;
            }
            PlayerPrefs.SetString("RankingScore", Serializer.ObjectToStringSerialize(row));
        }
        Start();
    }

    public void CloseRankUI()
    {
        objScreen.SetActive(false);
    }

    public void ShowRankUI(int score)
    {
        nChangeCnt = 0;
        myData = new RankData();
        myData.score = score;
        // Order 6 puts the new record below the five stored rows until SortOrder finds it a slot.
        myData.order = 6;

        myData.grade = VRConfig.GetGrade(score);
        float time = GameMgr.GetInstance().GetPlayer().CurrentTimer;
        // Example: a timer of 125.7 s gives minute 2 and second 5, shown as "02:05".
        int minute = (int)(time / 60);
        int second = (int)time - (minute * 60);

        myData.time = string.Format("{0:00}:{1:00}", minute, second);
        myData.regtime = System.DateTime.Now.ToString("yyyy.MM.dd HH:mm");

        StartCoroutine(Sort());
    }

    private IEnumerator Sort()
    {
        SortOrder(myData);
        // isSort clears only when SortOrder stops without displacing a row. The table is saved
        // only if the new score entered it.
        yield return new WaitUntil(() => !isSort);
        if (nChangeCnt > 0)
        {
            PlayerPrefs.SetString("RankingScore", Serializer.ObjectToStringSerialize(rRankData));
        }
        DrawUI();
    }

    /// <summary>
    /// Inserts by displacement. The first row whose score is strictly lower than mydata's is
    /// replaced by mydata, which takes that position as its order. The removed row takes mydata's
    /// old order and is inserted again from the top. Example: scores 50, 40, 30, 20, 10 and a new
    /// 35 end as 50, 40, 35, 30, 20, and the 10 drops out. Equal scores never displace.
    /// </summary>
    private void SortOrder(RankData mydata)
    {
        isSort = true;
        bool stop = false;
        RankData tempdata = new RankData();

        for (int i = 0; i < rRankData.Length; i++)
        {
            if (rRankData[i].score < mydata.score)
            {
                tempdata = rRankData[i];
                tempdata.order = mydata.order;
                mydata.order = i + 1;
                rRankData[i] = mydata;

                nChangeCnt++;
                stop = true;
                break;
            }
        }
        if (stop)
        {
            SortOrder(tempdata);
        }
        else
        {
            isSort = false;
        }
    }

    private void DrawUI()
    {
        for (int i = 0; i < rRankData.Length; i++)
        {
            // rankInfo needs at least as many entries as the stored table has rows.
            rankInfo[i].OnDrawObject(rRankData[i]);
        }
        myRankInfo.OnDrawObject(myData);
        objScreen.SetActive(true);
    }

    public void PlayRegame()
    {
        // Stops repeated presses from starting several restarts; the flag clears when the fade-out
        // finishes and in OnDisable.
        if (!isRegame)
        {
            isRegame = true;
            Count_Regame();
        }
    }

    private void Count_Regame()
    {
        GameMgr.GetInstance().ChangeVolume(0.02f);
        OVRScreenFadeCustom.instance.FadeOut(() =>
        {
            GameObject[] dishs = GameMgr.GetInstance().GetPlayer().objDeliveryParent;
            for (int i = 0; i < dishs.Length; i++)
            {
                if (dishs[i].transform.childCount > 0)
                {
                    // Destroy takes effect at frame end, so childCount stays fixed and the index
                    // loop reaches every child.
                    for (int j = 0; j < dishs[i].transform.childCount; j++)
                    {
                        Transform objChild = dishs[i].transform.GetChild(j);
                        if (objChild != null)
                        {
                            Destroy(objChild.gameObject);
                        }
                    }
                }
            }

            txtExplain.text = "화면에 컨트롤러 버튼을 누르면 영업이 재 시작 됩니다.";
            isRegame = false;
            objScreen.SetActive(false);
            Destroy(GameObject.Find("Cook"));
            GameMgr.GetInstance().SpawnCook();
            // Sets the next round's time limit to 300 seconds.
            GameMgr.GetInstance().GetPlayer().CurrentLimitTimer = 5 * 60f;
            OVRScreenFadeCustom.instance.FadeIn(() =>
            {
                GameMgr.GetInstance().PlayGame();
            });
        });

  
    }
    public void OnButton_Yes()
    {
        objScreen.SetActive(false);
        OnButton_Close();
        GameMgr.GetInstance().ThemaMenu();
    }

    public void OnButton_Close()
    {
        popup.gameObject.SetActive(false);
    }
}
