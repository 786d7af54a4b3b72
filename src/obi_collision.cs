/*
 * Finds the blender cup at Start. In mode 0 only, it looks up the tomato or pineapple juice
 * manager one second after Awake, according to set_thema.
 */
using UnityEngine;

public class obi_collision : MonoBehaviour
{
    public enum Juice
    {
        Tomato,
        Pineapple
    }

    private GameObject cup;
    public int nColorIdx = -1;

    private int glass_collision;

    private bool success;

    private bool spill;

    private int floor_collision;

    private bool[] emitter_collision_check;

    public Juice set_thema;

    private ThemaMgr juice_thema;

    private int count;

    private void Awake()
    {
        if (VRConfig.gamemode == 0)
        {
            // Set is invoked by name; in other modes it never runs and juice_thema stays null.
            Invoke("Set", 1f);
        }
    }

    private void Start()
    {
        cup = GameObject.Find("blender_cup").gameObject;
    }

    private void Set()
    {
        switch (set_thema)
        {
            case Juice.Tomato:
                // The lookup uses the exact hierarchy path under "Cook".
                juice_thema = GameObject.Find("Cook/Cook_Tomato_Juice").GetComponent<TomatoJuiceManager>();
                break;
            case Juice.Pineapple:
                juice_thema = GameObject.Find("Cook/Cook_Pineapple_Juice").GetComponent<PineappleJuiceManager>();
                Debug.Log("juice_thema = " + juice_thema.name);
                break;
        }
    }
}
