/*
 * Shows one doneness model of the plated steak at a time, plus an optional garnish.
 */
using UnityEngine;

public class Dish_Steak : MonoBehaviour
{
    [SerializeField]
    GameObject[] objSteaks;
    [SerializeField]
    GameObject objDecoration;

    private void Init()
    {
        for(int i = 0;i < objSteaks.Length; ++i)
        {
            objSteaks[i].SetActive(false);
        }
        objDecoration.SetActive(false);
    }

    public void DrawSteak(int state)
    {
        // Init also hides the garnish, so SetDecoration must be called after DrawSteak.
        Init();
        objSteaks[state].SetActive(true);
    }

    public void SetDecoration()
    {
        objDecoration.SetActive(true);
    }

}
