/*
 * Checks sandwich layers dropped into its trigger against a fixed order and reveals a prebuilt
 * layer for each correct one. Outside Info mode, each correct "Prop" advances curStep, reports to
 * GameMgr and is destroyed. After the first layer, SandwichManager respawns a bread for the top.
 * In Info mode, storage props are parented and positioned on this object instead.
 */
using UnityEngine;

public class make_sandwich : MonoBehaviour
{
	/// <summary>
	/// Expected name fragments per step. Matching uses a case-sensitive Contains, so step 2 needs a
	/// name containing lowercase "tomato".
	/// </summary>
	private string[] arrStrProp = new string[5] { "bread", "Cabbage", "tomato", "Ham", "bread" };

	[SerializeField]
	private GameObject[] objProp;

	[SerializeField]
	private GameObject objParticleEffect;

	private SandwichManager sandwich_manager;

	private Vector3[] vecRotInfo = new Vector3[2]
	{
		new Vector3(90f, 0f, 0f),
		new Vector3(-90f, 0f, 0f)
	};

	[SerializeField]
	private dish_throw dish;

	/// <summary>
	/// Index of the next expected layer, from 0 to objProp.Length. objProp must not hold more
	/// entries than arrStrProp, or the name check would index past it.
	/// </summary>
	private int curStep;

	private bool isFinish;

	/// <summary>
	/// Instance ID of the first bread placed in Info mode; 0 means none yet.
	/// </summary>
	private int nIdBread;

	private void Start()
	{
		Init();
	}

	public int GetStep()
	{
		return curStep;
	}

	private void Init()
	{
		curStep = 0;
		for (int i = 0; i < objProp.Length; i++)
		{
			objProp[i].SetActive(false);
		}
		sandwich_manager = GameObject.Find("Cook_Sandwich").GetComponent<SandwichManager>();
	}

	public void AddProp()
	{
		// Post-increment shows the layer for the current step and then advances.
		objProp[curStep++].SetActive(true);
		// With five layers, the fifth correct drop makes curStep 5 and finishes the sandwich.
		if (objProp.Length == curStep)
		{
			isFinish = true;
			ShowParticle();
			if (VRConfig.gamemode != VRConfig.GameMode.Study)
			{
				dish.Set_throwable();
			}
		}
	}

	public void ShowParticle()
	{
		GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);
		objParticleEffect.SetActive(true);
		// Invoked by method name, so renaming CloseParticle leaves the particle on.
		Invoke("CloseParticle", 1f);
	}

	private void CloseParticle()
	{
		objParticleEffect.SetActive(false);
	}

	public void OnTriggerEnter(Collider coll)
	{
		Oculus.Interaction.Grabbable grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();
		if (grabbable == null)
		{
			return;
		}
		GameObject objGrab = grabbable.gameObject;
		if (objGrab.tag.Equals("Prop"))
		{
			if (VRConfig.gamemode != VRConfig.GameMode.Info)
			{
				// Once the last layer is on, further props are ignored.
				if (isFinish)
				{
					return;
				}
				// Example: at curStep 1 an object named "Cabbage_01" passes, while a "tomato"
				// fails and stays in play.
				if (!objGrab.name.Contains(arrStrProp[curStep]))
				{
					GameMgr.GetInstance().FailPlay();
					return;
				}
				AddProp();
				if (VRConfig.gamemode == VRConfig.GameMode.Study && isFinish)
				{
					GameMgr.GetInstance().StudyResult();
				}
				else
				{
					GameMgr.GetInstance().SuccessPlay();
				}
				if (grabbable.GetComponent<ThrowObject>() != null)
				{
					grabbable.GetComponent<ThrowObject>().FinishEvent();
					// After AddProp, a curStep of 3 means bread, cabbage and tomato are in place,
					// so the group hints are switched off.
					if (curStep == 3)
					{
						GameObject.Find("Cook_Sandwich").GetComponent<EffectOn_Many>().All_EffectOff();
					}
				}
				// A curStep of 1 follows the first bread, which is destroyed below, so a second
				// bread is spawned for the top layer.
				if (curStep == 1)
				{
					sandwich_manager.Respawn();
				}
				Object.Destroy(grabbable.gameObject);
				return;
			}
			stroage_props stroage_props = grabbable.gameObject.GetComponent<stroage_props>();
			if (stroage_props != null)
			{
				switch (stroage_props.prop.ToString())
				{
				case "Tomato":
					grabbable.gameObject.transform.SetParent(transform);
					grabbable.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
					grabbable.gameObject.transform.localPosition = GetPosition(stroage_props.prop.ToString(), grabbable.gameObject.transform.localPosition);
					break;
				case "Bread":
					{
						grabbable.gameObject.transform.SetParent(transform);
						grabbable.gameObject.transform.localRotation = Quaternion.Euler(Vector3.right * 90f);
						grabbable.gameObject.transform.localPosition = GetPosition(stroage_props.prop.ToString(), grabbable.gameObject.transform.localPosition);
						// A second, different bread makes the child throwables release their
						// components after half a second.
						if (nIdBread == 0 || nIdBread == grabbable.gameObject.GetInstanceID())
						{
							nIdBread = grabbable.gameObject.GetInstanceID();
							break;
						}
						foreach (ThrowObject throwObject in GetComponentsInChildren<ThrowObject>())
						{
							throwObject.SendMessage("ReleaseComponent_Interval", 0.5f, SendMessageOptions.DontRequireReceiver);
						}
						break;
					}
				default:
					grabbable.gameObject.transform.SetParent(transform);
					grabbable.gameObject.transform.localRotation = Quaternion.Euler(Vector3.right * 90f);
					grabbable.gameObject.transform.localPosition = GetPosition(stroage_props.prop.ToString(), grabbable.gameObject.transform.localPosition);
					break;
				}
			}
		}
	}

	public Vector3 GetPosition(string props, Vector3 data)
	{
		// Keeps only the incoming y. The x is zeroed, and z is -0.05 for Tomato and 0 otherwise.
		Vector3 result = Vector3.zero;
		result.y = data.y;
		if (props.Equals("Tomato"))
		{
			result.z = -0.05f;
		}

		return result;
	}
}
