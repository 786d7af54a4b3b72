/*
 * Draws one row of the ranking board. OnDrawText fills the row's texts from a pipe-separated
 * string. OnDrawObject fills them from a RankData record and shows a grade image, or blanks the
 * row and hides the image when the record's registration time is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankingInfo : MonoBehaviour
{
    /// <summary>
    /// The values index txtRankInfo, so its inspector order must be order, score, time,
    /// registration time.
    /// </summary>
    private enum RankDataInfo
    {
        Grade = -1,
        Order = 0,
        Score = 1,//점수
        Time = 2,
        Regtime = 3,
    }
    [SerializeField] private TextMeshProUGUI[] txtRankInfo;
    [SerializeField] private Image imgRank;
    [SerializeField] private Material[] matGrade;
    [SerializeField] private Material matLayout;
    private void Start()
    {
        // Gives each row its own copy of the layout material rather than one shared instance.
        GetComponent<Image>().material = Instantiate(matLayout);
    }
    public void OnDrawText(string text)
    {
        string[] arrText = text.Split('|');
        // Only a four-part string is drawn; any other count leaves the texts as they were.
        if (arrText.Length != 4)
        {
            return;
        }
        for (int i = 0; i < txtRankInfo.Length; i++)
        {
            txtRankInfo[i].text = arrText[i];

        }
    }
    public void OnDrawObject(RankData rankdata)
    {
        if (rankdata.regtime != string.Empty)
        {
            txtRankInfo[(int)RankDataInfo.Order].text = rankdata.order.ToString();
            txtRankInfo[(int)RankDataInfo.Score].text = rankdata.score.ToString();
            txtRankInfo[(int)RankDataInfo.Time].text = rankdata.time;
            txtRankInfo[(int)RankDataInfo.Regtime].text = rankdata.regtime;
            // VRConfig.GetGrade turns the score into an index into matGrade.
            imgRank.material = Instantiate(matGrade[VRConfig.GetGrade(rankdata.score)]);
            imgRank.gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < txtRankInfo.Length; i++)
            {
                
                txtRankInfo[i].text = string.Empty;

            }
            imgRank.gameObject.SetActive(false);
        }
    }
}
