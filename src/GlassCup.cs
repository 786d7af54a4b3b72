/*
 * A throwable cup that fills with juice when particles from a prop named with Juice hit it, at
 * most once because of isFill. In Free mode the pouring blender cup's color index picks the
 * material and the nFoodNum used for order matching, and objFillJuice is shown. In Normal and
 * Complete modes the current theme shows the tomato or pineapple juice object instead. Update then
 * grows the active juice object each frame until its z scale reaches 1. GetSuccess reports the
 * Free fill, while GetComplete also needs the public isTray flag.
 */
using UnityEngine;

public class GlassCup : ThrowObject
{
    public GameObject t_juice;
    public GameObject p_juice;
    GameObject objParticleEffect;
    int nColorIdx = -1;
    private float time;
    [SerializeField]
    private Material[] matColor;
    [SerializeField]
    private MeshRenderer meshRender;
    public GameObject objFillJuice;    
    public bool isFill = false;
    public bool isTray = false;
    
    public override void Start()
    {
        base.Start();
        objParticleEffect = base.gameObject.transform.Find("ParticleEffect").gameObject;
    }
    void Update()
    {
        if (VRConfig.gamemode == GameMode.Free)
        {
            time += Time.deltaTime;
            if (objFillJuice.activeSelf)
            {
                if (objFillJuice.transform.localScale.z < 1)
                {
                    // Grows while z is below 1; e.g. from z = 0 it takes 34 frames, ending at
                    // 1.02.
                    objFillJuice.transform.localScale += new Vector3(0.01f, 0.01f, 0.03f);
                    time = 0;
                }
            }
        }
        else if (VRConfig.gamemode == GameMode.Normal || (VRConfig.gamemode == GameMode.Complete))
        {
            time += Time.deltaTime;
            if (p_juice.activeSelf)
            {
                if (p_juice.transform.localScale.z < 1)
                {
                    p_juice.transform.localScale += new Vector3(0.01f, 0.01f, 0.03f);
                    time = 0;
                    // While the pineapple juice is still growing, the tomato juice waits.
                    return;
                }
            }
            if (t_juice.activeSelf)
            {
                if (t_juice.transform.localScale.z < 1)
                {
                    t_juice.transform.localScale += new Vector3(0.01f, 0.01f, 0.03f);
                    time = 0;
                }
            }
        }
    }
    public void Set_Juice(int color_idx)
    {
        Debug.Log("주스 따르기1");
        if (VRConfig.gamemode == GameMode.Free)
        {
            nColorIdx = color_idx;
            meshRender.material = matColor[nColorIdx];
            // Color index 2 gives nFoodNum -1, which matches no order; 0 and 1 are used as the
            // food number directly.
            if (nColorIdx == 2)
            {
                nFoodNum = -1;
            }
            else
            {
                nFoodNum = nColorIdx;
            }
            objFillJuice.SetActive(true);
            GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);
        }
        else if (VRConfig.gamemode == GameMode.Complete)
        {
            switch (color_idx)
            {
                case 0:
                    t_juice.SetActive(true);
                    break;
                case 1:
                default:
                    p_juice.SetActive(true);
                    break;
            }
            // In Complete mode the cup clears the tray flag and destroys itself 2 seconds after
            // filling.
            Invoke("DestroyObject", 2f);
        }
    }
    public void Set_juice()
    {
        Debug.Log("주스 따르기2");
        // Themes other than the two juice themes show no juice.
        switch (GameMgr.GetInstance().nCurThemaNo)
        {
            case (int)ThemaInfo.Cook_Tomato_Juice:
                t_juice.SetActive(true);
                break;
            case (int)ThemaInfo.Cook_Pineapple_Juice:
                p_juice.SetActive(true);
                break;
        }
    }
    public void DestroyObject()
    {
        GameMgr.GetInstance().SetTray(false);
        Destroy(gameObject);
    }
    public override bool GetSuccess()
    {
        if (objFillJuice.activeSelf == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool GetComplete()
    {
        if (isFill == true && isTray == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetPineapple()
    {
        return p_juice.activeSelf;
    }
    private void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.tag.Equals("Prop") && other.name.Contains("Juice"))
        {
            if (isFill == false)
            {
                if (VRConfig.gamemode == GameMode.Free)
                {
                    isFill = true;
                    // If the particle's parent has no blender_cup, the cup is still marked full
                    // and told to empty, but no juice is set.
                    blender_cup blendercup = other.transform.parent.GetComponent<blender_cup>();
                    if (blendercup != null)
                    {
                        switch (blendercup.trigger.nColorIdx)
                        {
                            case 0:
                                Set_Juice(0);
                                break;
                            case 1:
                            default:
                                Set_Juice(1);
                                break;
                        }
                    }
                    other.transform.parent.SendMessage("SetEmpty", true, SendMessageOptions.DontRequireReceiver);
                }
                else if ((VRConfig.gamemode == GameMode.Normal) || (VRConfig.gamemode == GameMode.Complete))
                {
                    isFill = true;
                    Set_juice();
                    if (VRConfig.gamemode == GameMode.Normal)
                    {
                        GameMgr.GetInstance().SuccessPlay();
                    }
                    else if ((VRConfig.gamemode == GameMode.Complete))
                    {
                        // A Complete-mode result needs the cup to be on the tray as well as full.
                        if (GetComplete())
                        {
                            GameMgr.GetInstance().Result();
                        }
                    }
                    other.transform.parent.SendMessage("SetEmpty", true, SendMessageOptions.DontRequireReceiver);
                    other.transform.parent.SendMessage("FinishEvent", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
