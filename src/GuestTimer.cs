/*
 * Shows a rounded time value and a fill image, with the fill reset to full whenever the object is
 * enabled or disabled and the text cleared on disable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuestTimer : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text = null;
    [SerializeField]
    private Image imgFill = null;

    /// <summary>
    /// The value goes straight into fillAmount, which Unity clamps to 0–1; limitTime is rounded, so
    /// 4.6 shows "5".
    /// </summary>
    public void SetText(float value, float limitTime) {
        text.text = Mathf.Round(limitTime).ToString();
        imgFill.fillAmount = value;
    }

    private void OnEnable()
    {
        Init();
    }

    private void Init() {
        imgFill.fillAmount = 1f;
    }

    private void OnDisable()
    {
        imgFill.fillAmount = 1f;
        text.text = "";
    }

    /// <summary>
    /// Deactivating runs OnDisable, which resets the fill and clears the text.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }
}
