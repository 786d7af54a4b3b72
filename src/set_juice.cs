/*
 * Juice glass that fills when a juice-named particle stream hits it or when Set_Juice is called.
 * Activating a juice object makes Update grow it until its z scale reaches 1. Filling from
 * particles also plays the complete effect, empties the pouring cup and reports success or the
 * result.
 */
using UnityEngine;
using static SoundMgr;

public class set_juice : MonoBehaviour
{
    public GameObject t_juice;

    public GameObject p_juice;

    private float time;

    private bool isFill;

    private GameObject objParticleEffect;

    private void Start()
	{
	    objParticleEffect = gameObject.transform.Find("ParticleEffect").gameObject;
    }

	public void Set_Juice(int type)
	{
		// 0 selects tomato; 1 and any other value select pineapple.
		switch (type)
		{
		case 0:
			t_juice.SetActive(true);
			break;
		case 1:
		default:
			p_juice.SetActive(true);
			break;
		}
		// After two seconds, the GameMgr tray flag is cleared and this glass is destroyed.
		Invoke("DestroyObject", 2f);
	}

	public void DestroyObject()
	{
		GameMgr.GetInstance().SetTray(false);
		Object.Destroy(base.gameObject);
	}

	public void Set_juice()
	{
		Debug.Log("set_juice.cs call??");
		switch (GameMgr.GetInstance().nCurThemaNo)
		{
			// Themes other than the two juices activate nothing, yet the particle still shows.
			case (int)ThemaInfo.Cook_Tomato_Juice:
				t_juice.SetActive(true);
				break;
			case (int)ThemaInfo.Cook_Pineapple_Juice:
				p_juice.SetActive(true);
				break;
		}

		ShowParticle();
	}

    public void ShowParticle()
    {
        GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);
        objParticleEffect.SetActive(true);
        Invoke("CloseParticleEffect", 1f);
    }

    public void CloseParticleEffect()
    {
        objParticleEffect.SetActive(false);
    }

    private void Update()
    {
        time += Time.deltaTime;
        // Growth is per frame: starting from a z of 0, the 34th frame reaches 1.02 and growth
        // stops. Pineapple is checked first, so if both juices are active, tomato grows only after
        // pineapple is full.
        if (p_juice.activeSelf && p_juice.transform.localScale.z < 1f)
        {
            p_juice.transform.localScale += new Vector3(0.01f, 0.01f, 0.03f);
            time = 0f;
        }
        else if (t_juice.activeSelf && t_juice.transform.localScale.z < 1f)
        {
            t_juice.transform.localScale += new Vector3(0.01f, 0.01f, 0.03f);
            time = 0f;
        }
    }

    private void OnParticleCollision(GameObject other)
	{
		// isFill lets this run only once per glass. The hit object's parent is treated as the cup.
		if (other.gameObject.tag.Equals("Prop") && other.name.Contains("Juice") && !isFill)
		{
			isFill = true;
			Set_juice();
			GameObject objCup = other.transform.parent.gameObject;
			objCup.SendMessage("SetEmpty", true, SendMessageOptions.DontRequireReceiver);
			objCup.SendMessage("FinishEvent", SendMessageOptions.DontRequireReceiver);
			if (VRConfig.gamemode == VRConfig.GameMode.Study)
			{
				GameMgr.GetInstance().SuccessPlay();
			}
			else if (VRConfig.gamemode == VRConfig.GameMode.Free)
			{
				GameMgr.GetInstance().Result();
			}
		}
	}
}
