/*
 * Shows only the cafe model for the given grade and hides the rest; grade must index objCafe.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_CafeUpgrade : MonoBehaviour
{
    [SerializeField] private GameObject[] objCafe;

    public void InitCafe()
    {
        for (int i = 0; i < objCafe.Length; i++)
        {
            objCafe[i].SetActive(false);
        }
    }
    public void ShowCafe(int grade)
    {
        InitCafe();
        objCafe[grade].SetActive(true);
    }
}
