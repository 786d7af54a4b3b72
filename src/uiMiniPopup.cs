/*
 * Shows a message with one or two buttons. SetPopup sets the text, wires button 0 to the first
 * action and, when present, button 1 to the second. After the caller's action runs, HideUI clears
 * the popup and destroys its object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMiniPopup : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI txtSubject;

    [SerializeField]
    Button[] arrButton;

    System.Action actButtonOne;
    System.Action actButtonTwo;


    /// <summary>
    /// Clears the text and both actions, then destroys the popup object, so an instance is never
    /// shown again.
    /// </summary>
    protected void HideUI()
    {
        this.gameObject.SetActive(false);
        txtSubject.text = string.Empty;

        actButtonOne = null;
        actButtonTwo = null;

        Destroy(this.gameObject);
    }


    private void Awake()
    {
        
    }

    /// <summary>
    /// Actions are added with +=, so on a click the caller's action runs first and HideUI runs
    /// after it.
    /// </summary>
    public virtual void SetPopup(string text, System.Action actButtonOne, System.Action actButtonTwo=null)
    {
        txtSubject.text = text;

        if (actButtonOne != null)
        {
            this.actButtonOne += actButtonOne;
            this.actButtonOne += HideUI;
        }

        if (actButtonTwo != null)
        {
            this.actButtonTwo += actButtonTwo;
        }
        // Without an action of its own the second button still closes the popup.
        this.actButtonTwo += HideUI;

        arrButton[0].onClick.AddListener(() =>
        {           
            this.actButtonOne();           
        });

        // Button 1 is wired only when the array has exactly two entries.
        if (arrButton.Length == 2)
        {
            arrButton[1].onClick.AddListener(() =>
            {
                this.actButtonTwo();
            });
        }
    }
}
