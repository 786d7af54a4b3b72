/*
 * Turns each child Button that has a TextMeshPro label into a key. Init makes every such button
 * pass its label text to OnClick, which forwards it to the one callback stored by SetInput. Until
 * SetInput is called, key presses do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KeyPad : MonoBehaviour
{
    public Button[] arrButton;
    Action<string> callback = null;

    public void Init()
    {
        arrButton = transform.GetComponentsInChildren<Button>();

        if (arrButton != null)
        {
            foreach (Button btnKey in arrButton)
            {
                TextMeshProUGUI txtValue = btnKey.GetComponentInChildren<TextMeshProUGUI>();
                if (txtValue != null)
                {
                    btnKey.onClick.AddListener(() =>
                    {
                        // The label text is read at click time, so changing a key's text later
                        // changes the value it sends.
                        OnClick(txtValue.text);
                    });
                }                
            }
        }
    }

    public void OnClick(string value)
    {
        if (callback != null)
        {
            callback(value);
        }
    }

    public void SetInput(Action<string> callback)
    {
        this.callback = callback;
    }
}
