/*
 * Shows one saved boolean setting as two options. OnEnable loads the value, Draw turns option 0 on
 * for true and option 1 on for false, and OnSelect flips the value when an option that is off is
 * clicked. The change is saved only when Save is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnGroupToggle : MonoBehaviour
{
    public Lorvetix.Setting sOptionValue;
    bool bState = false;

    public Lorvetix.BtnToggle_Option[] arrOption = null;

    private void OnEnable()
    {
        bState = Lorvetix.SaveData.GetOption(sOptionValue);
        Debug.Log("bState : " + bState);
        Draw();
    }

    public void Draw()
    {
        arrOption[0].isOn = bState;
        arrOption[1].isOn = !bState;
    }



    #region Events
    public void OnSelect(Lorvetix.BtnToggle_Option option)
    {
        Debug.Log("Click Toggle");

        // Clicking the option that is already on changes nothing.
        if (option.isOn)
        {
            return;
        }

        bState = !bState;

        Draw();
    }

    #endregion Events

    public void Save()
    {
        Lorvetix.SaveData.SaveOption(sOptionValue, bState);
    }
}
