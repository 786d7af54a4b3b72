/*
 * Settings panel that calls Save on each option group in order, then hides itself.
 */
using UnityEngine;

public class UI_Setting : MonoBehaviour
{
    [SerializeField] private BtnGroupToggle[] arrOption;
    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }

    public void Save()
    {
        for(int i = 0; i < arrOption.Length; i++)
        {
            arrOption[i].Save();
        }    

        // Hiding runs only after every option's Save call returns.
        OnClose();
    }
}
