/*
 * Tracks a ramen pot: props are added in a fixed order, then the ladle scoops away one contents
 * level at a time, with objSet showing the added props and objContents the remaining levels.
 */
using UnityEngine;

public class RamenSet : MonoBehaviour
{
    public enum RamenContents
    {
        Low,
        Middle,
        Full
    }
    
    public enum RamenStep
    {
        noodle,
        Spoon,
        Egg
    }
    int curStep = 0;
    int curContentsIdx = 3;
    [SerializeField]
    GameObject[] objSet;
    [SerializeField]
    GameObject[] objContents; //low, middle, full

    public void InitProp_Free()
    {
        for(int i = 0;i < objContents.Length; ++i)
        {
            objContents[i].SetActive(false);
        }
    }

    public void AddProp_Free(RamenContents state)
    {
        InitProp_Free();
        objContents[(int)state].SetActive(true);
    }

    public bool AddProp(string name)
    {
        // curStep stops at Egg, so only noodle and then Spoon can be added, and the name must
        // contain the step name exactly, including its case.
        if (curStep >= (int)RamenStep.Egg)
            return false;
        if(name.Contains(((RamenStep)curStep).ToString()))
        {
            objSet[curStep++].SetActive(true);
            return true;
        }
        return false;
    }

    public bool MoveRamen(GameObject obj)
    {
        if (curStep <= 0)
            return false;
        RamenLadleEvent ladle = obj.GetComponent<RamenLadleEvent>();
        if(!ladle.GetInTheContents())
        {
            ladle.InThePotEvent();
            // A client's ladle that is not held takes nothing.
            if (!ladle.GetInTheContents())
                return false;
            // curContentsIdx starts at 3, so the first scoop hides index 2 (Full), then Middle,
            // then Low; curStep returns to 0, so props must be added again before the next scoop.
            objContents[--curContentsIdx].SetActive(false);
            curStep = 0;
            return true;
        }
        return false;
    }

    public bool IsEmpty()
    {
        int nCount = 0;
        for(int i = 0;i < objContents.Length; ++i)
        {
            if (objContents[i].activeSelf)
                ++nCount;
        }
        if (nCount >= 1)
            return false;
        return true;
    }
}
