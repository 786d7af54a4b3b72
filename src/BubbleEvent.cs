/*
 * Toggles two child effects whose array positions follow the BubbleState order: element 0 is steam
 * and element 1 is bubbles. objEffect therefore needs at least two entries.
 */
using UnityEngine;

public class BubbleEvent : MonoBehaviour
{
    [SerializeField]
    GameObject[] objEffect;

    enum BubbleState {
        Steam,
        Bubble
    }

    public void Init() {
        for(int i = 0; i < objEffect.Length; i++)
        {
            objEffect[i].SetActive(false);
        }
    }

    public void HideBubble() {
        objEffect[(int)BubbleState.Bubble].SetActive(false);
    }

    public void HideSteam() {
        objEffect[(int)BubbleState.Steam].SetActive(false);
    }

    /// <summary>
    /// Turns on every entry, including any beyond the two named states.
    /// </summary>
    public void ShowDualEffect() {
        for (int i = 0; i < objEffect.Length; ++i) {
            objEffect[i].SetActive(true);
        }
    }

    public void ShowBubble() {
        objEffect[(int)BubbleState.Bubble].SetActive(true);
    }

    public void ShowSteam() {
        objEffect[(int)BubbleState.Steam].SetActive(true);
    }
}
