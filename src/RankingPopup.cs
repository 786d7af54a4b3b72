/*
 * Shows a promotion popup. Both grade images get their materials first, then the message and
 * layout depend on whether the new grade is 1 or higher. Disabling the popup clears the text and
 * recentres the image group.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankingPopup : MonoBehaviour
{

    [SerializeField] private GameObject[] objGrade;
    [SerializeField] private TextMeshProUGUI txtText;
    private string strGrade = "{0}에서 {1}으로 승급되어\n레스토랑 건물이 업그레이드\n되었습니다.\n\n지금 확인하시겠습니까?";
    private string strGrade2 = "{0}에서 {1}로 승급되었습니다.\n축하합니다.";
    [SerializeField] private Material[] matGrade;
    [SerializeField] private Image[] imgGrade;

    [SerializeField] private GameObject objGrpImg;
    private Vector3 level1_pos = new Vector3(0, 0, -0.85f);
    private string[] sGradeName = new string[] { "수습", "조리사", "조리장", "주방장" };


    private void Init()
    {
        for (int i = 0; i < objGrade.Length; i++)
        {
            objGrade[i].SetActive(false);
        }
    }

    /// <summary>
    /// before and after index matGrade and the four entries of sGradeName.
    /// </summary>
    public void ShowPopup(int before, int after)
    {
        string strMsg = string.Empty;
        imgGrade[0].material = matGrade[before];
        imgGrade[1].material = matGrade[after];
        Init();
        // Reaching grade 1 uses the short congratulation text with the group centred. Later grades
        // use the building-upgrade text, objGrade[1], and the group at local z -0.85.
        if (after == 1)
        {
            strMsg = strGrade2;
            objGrade[0].SetActive(true);
            objGrpImg.transform.localPosition = Vector3.zero;
        }
        else
        {
            strMsg = strGrade;
            objGrade[1].SetActive(true);
            objGrpImg.transform.localPosition = level1_pos;
        }
        txtText.text = string.Format(strMsg, sGradeName[before], sGradeName[after]);
        gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        txtText.text = string.Empty;
        if (objGrpImg != null)
        {
            objGrpImg.transform.localPosition = Vector3.zero;
        }
    }
}
