/*
 * Runs a VR cooking game as a scene-wide singleton. It tracks the current theme and step, turns
 * each grab and release into a hint, a success or a counted failure, and forwards most sound
 * requests to soundMgr. Theme flows rebuild the "Cook" scene object through timed Invoke chains:
 * destroy it, call SpawnCook, then StartThema or StartFreeStudy, then Init_Food_ingredients.
 * Init_Food_ingredients must run before Update, PickUp or the effect methods cast nCurThema to a
 * theme manager. Update drives the pot gauge, the five-second failure window and a one-shot hint
 * per step that ShowHint re-arms. GameLoop is a separate guest-serving mode that seats up to three
 * guests and ends when lives run out or the timer expires.
 */
using Oculus.Interaction.Input;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMgr : MonoBehaviour
{
	public delegate int GetThemaNo();

	public delegate int GetStepNo();

	[SerializeField]
	public Hand[] hands;

	public Dictionary<int, GameObject> in_tray_object = new Dictionary<int, GameObject>();

	private int TIMEOUT = 10;

	private int TIME_SPAWN = 20;

	private bool isFirst = true;

	/// <summary>
	/// Guests by seat index. GameLoop appends only while the list holds fewer than three, nulls a
	/// slot when its guest exits, and refills the first null slot before anything else.
	/// </summary>
	private List<Guest> lstGuest = new List<Guest>();

	/// <summary>
	/// Mirrors lstGuest seat by seat; GameLoop writes and clears both together so the two stay
	/// aligned.
	/// </summary>
	public Guest[] nChairGuestIdx = new Guest[3];

	[HideInInspector]
	public UI_CafeUpgrade ui_upgrade;

	[SerializeField]
	private GameObject objReady;

	[SerializeField]
	private Animator aniReady;

	public GameObject objBoom;

	public DishManager dishmanager;

	public GameObject objCommonNextEffect;

	public Transform transParentGuest;

	public GameObject transParentTray;

	public Bell[] bell;

	public GameObject objTrayIn;

	private bool isUseTray;

	/// <summary>
	/// Cast to ThemaInfo wherever it is read; it starts at -1, and Start already passes that value
	/// to LoadEffect.
	/// </summary>
	public int nCurThemaNo = -1;

	/// <summary>
	/// Set by PlaySound_Server. Together with nCurThemaNo it selects the hint in Update, the
	/// required object in GetRequireObject and the reaction in CheckPickUp.
	/// </summary>
	public int nCurStepNo = -1;

	public bool isResult;

	private bool isGas_Pan;

	private bool isGas_Pot;

	public int nOrderCnt;

	public int nEarnCoin;

	public int nGameScore;

	[SerializeField]
	private Game_Player player;

	[SerializeField]
	private GameObject prefabGuest;

	[SerializeField]
	private SoundMgr soundMgr;

	[SerializeField]
	private GameObject objDish;

	[SerializeField]
	private GameObject objSandwich;

	[SerializeField]
	private GameObject objThema;

	private GameObject curAttchObj;

	private GameObject moveObj;

	public ThemaMgr nCurThema;

	/// <summary>
	/// Gate for the per-step hint in Update: once a hint theme is matched it stays true,
	/// suppressing further hints until ShowHint clears it.
	/// </summary>
	private bool isPlayingHint;

	public string sHintName = string.Empty;

	/// <summary>
	/// Set by Success and SuccessPlay; while true, FailPlay counts nothing and DetachFromHand
	/// returns at once. StartFreeStudy clears it.
	/// </summary>
	public bool isEventExplain;

	public int nCurNetworkStepNo;

	public int nCurNetworkStepTry;

	public int nResult_Success;

	public int nResult_Failed;

	private const int FAIL_DELAY_TIME = 5;

	/// <summary>
	/// Seconds left in the failure window started by FailPlay; Update counts it down and clears
	/// isFailDelay when it reaches zero.
	/// </summary>
	private float fFailDelay;

	private bool isFailDelay;

	private int[] nTomatoInfo = new int[2];

	private const int nMaxSlice = 4;

	private const int nMaxStore = 6;

	private int nTomatoStoreCount;

	private int nTomatoSliceCount;

	private bool isTomatoSlice;

	private static GameMgr instance;

	private bool isAttachTongs;

	private GameObject objAttchLeft;

	private GameObject objAttchRight;

	/// <summary>
	/// Cleared by SpawnCook and set two seconds later, so PlayEffect2 stays silent while a freshly
	/// spawned Cook scene settles.
	/// </summary>
	private bool Can_PlayEffect2;

	[SerializeField]
	private UI_TouchEvent uiMgr;

	private Guest_Manager guestManager;

	[SerializeField]
	private Image imgPot;

	/// <summary>
	/// Countdown behind the pot gauge; DrawPotGauge seeds it with 1 and Update subtracts frame
	/// time.
	/// </summary>
	private float curTime;

	private const int MAX_GAUGE_TIME = 3;

	public Text txtTimer;

	/// <summary>
	/// Seconds left in study mode; assigning through CurrentLimitTimer also refreshes txtTimer.
	/// </summary>
	private float curLimitTimer = 300f;

	private float curTimer;

	[SerializeField]
	private GameObject objStudyUI;

	public bool isPause;

	public GameObject objPauseUI;

	/// <summary>
	/// Holds the running GameLoop or StudyFree coroutine so ThemaMenu can stop it and drop the
	/// reference.
	/// </summary>
	private IEnumerator corPlay;

	public Game_Player GetPlayer()
	{
		return player;
	}

	/// <summary>
	/// Looks the instance up lazily by the object name "GameManager" and caches it only when that
	/// object is active in the hierarchy; otherwise it returns null and the next call searches
	/// again.
	/// </summary>
	public static GameMgr GetInstance()
	{
		if (instance == null)
		{
			GameObject objGameManager = GameObject.Find("GameManager");
			if (objGameManager != null && objGameManager.activeInHierarchy)
			{
				instance = GameObject.Find("GameManager").GetComponent<GameMgr>();
			}
		}
		return instance;
	}

	public bool Active_MenuUI => uiMgr.Active_MenuUI;

	private void Start()
	{
		// Server instances skip the UI lookup and sound loading; clients also reset the score to
		// 100 here.
		if (!VRConfig.isServer)
		{
			ui_upgrade = GameObject.Find("CafeUpgrade").GetComponent<UI_CafeUpgrade>();
			soundMgr.LoadEffect((ThemaInfo)nCurThemaNo, 0);
			nGameScore = 100;
		}
	}

	private void OnApplicationFocus(bool focus)
	{
		// Only the transition from isPause true to losing focus sends the switch message, and only
		// for solo or study clients that are not the server; in every other case isPause simply
		// takes the focus value.
		if (isPause && !focus)
		{
			isPause = focus;
			if ((VRConfig.gamemode == GameMode.GAMEMODE_SOLO || VRConfig.gamemode == GameMode.GAMEMODE_STUDY) && !VRConfig.isServer && VRConfig.playmode == Playmode.PLAYMODE_CLIENT)
			{
				GetInstance().SendSwitch(99, 0);
			}
		}
		else
		{
			isPause = focus;
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// Same rule as OnApplicationFocus, driven by the pause flag: leaving pause while isPause
		// is true sends the switch message for solo or study clients.
		if (isPause && !pause)
		{
			isPause = pause;
			if ((VRConfig.gamemode == GameMode.GAMEMODE_SOLO || VRConfig.gamemode == GameMode.GAMEMODE_STUDY) && !VRConfig.isServer && VRConfig.playmode == Playmode.PLAYMODE_CLIENT)
			{
				GetInstance().SendSwitch(99, 0);
			}
		}
		else
		{
			isPause = pause;
		}
	}

	private void Update()
	{
		// While the pot gauge is visible, fill is (3 - curTime) / 3. With curTime seeded at 1,
		// fill starts at 0.67 and reaches 1 after one second. From then on, every frame re-arms
		// the hint and plays the bubble sound until HidePot hides the gauge.
		if (imgPot.gameObject.activeSelf)
		{
			curTime -= Time.deltaTime;
			imgPot.fillAmount = (MAX_GAUGE_TIME - curTime) / MAX_GAUGE_TIME;
			if (curTime <= 0f)
			{
				ShowHint();
				GetInstance().PlayBubble(state: true);
			}
		}
		// Counts the failure window down to exactly zero and then reopens it, so FailPlay can
		// count the next failure.
		if (isFailDelay)
		{
			if (fFailDelay <= 0f)
			{
				fFailDelay = 0f;
				isFailDelay = false;
			}
			else
			{
				fFailDelay -= Time.deltaTime;
			}
		}
		// Hints run only in solo mode and only when no hint is pending. Themes not handled below
		// return without setting isPlayingHint, so they are checked again every frame.
		if (isPlayingHint || VRConfig.gamemode != GameMode.GAMEMODE_SOLO)
		{
			return;
		}
		// Each cast of nCurThema below assumes Init_Food_ingredients assigned the matching manager.
		if (nCurThemaNo == (int)ThemaInfo.Pre_Pineapple)
		{
			// The flag is set before the step test, so an unmapped step returns with hints
			// suppressed until ShowHint.
			isPlayingHint = true;
			Pre_Pineapple pre_Pineapple = Pre_Pineapple.Idle;
			StateType stateType = StateType.Idle;
			switch (nCurStepNo)
			{
			case 2:
				pre_Pineapple = Pre_Pineapple.Pineapple;
				break;
			case 3:
				pre_Pineapple = Pre_Pineapple.Knife;
				break;
			}
			if (pre_Pineapple.Equals(Pre_Pineapple.Idle))
			{
				return;
			}
			PineappleManager pineappleManager = (PineappleManager)nCurThema;
			if (!stateType.Equals(StateType.Drop))
			{
				pineappleManager.ShowEffect(pre_Pineapple, this);
			}
			sHintName = pre_Pineapple.ToString();
		}
		else if (nCurThemaNo == (int)ThemaInfo.Pre_Tomato)
		{
			isPlayingHint = true;
			Pre_Tomato pre_Tomato = Pre_Tomato.Idle;
			StateType stateType = StateType.Idle;
			switch (nCurStepNo)
			{
			case 2:
				pre_Tomato = Pre_Tomato.Tomato;
				break;
			case 3:
				pre_Tomato = Pre_Tomato.Knife;
				break;
			}
			if (pre_Tomato.Equals(Pre_Tomato.Idle))
			{
				return;
			}
			TomatoManager tomatoManager = (TomatoManager)nCurThema;
			if (!stateType.Equals(StateType.Drop))
			{
				Debug.Log("Hello....");
				tomatoManager.ShowEffect(pre_Tomato, this);
			}
			sHintName = pre_Tomato.ToString();
		}
		else if (nCurThemaNo == (int)ThemaInfo.Cook_Sandwich)
		{
			// Steps 3 and 7 both hint bread, matching GetRequireObject; unmapped steps leave the
			// flag set but show nothing.
			isPlayingHint = true;
			Cook_Sandwich cook_Sandwich = Cook_Sandwich.Idle;
			switch (nCurStepNo)
			{
			case 1:
				cook_Sandwich = Cook_Sandwich.Dish;
				break;
			case 3:
			case 7:
				cook_Sandwich = Cook_Sandwich.Bread;
				break;
			case 4:
				cook_Sandwich = Cook_Sandwich.Cabbage;
				break;
			case 6:
				cook_Sandwich = Cook_Sandwich.Ham;
				break;
			case 5:
				cook_Sandwich = Cook_Sandwich.Tomato;
				break;
			}
			if (!cook_Sandwich.Equals(Cook_Sandwich.Idle))
			{
				((SandwichManager)nCurThema).ShowEffect(cook_Sandwich, this);
				sHintName = cook_Sandwich.ToString();
			}
		}
		else if (nCurThemaNo == (int)ThemaInfo.Cook_Steak)
		{
			// Gas-range steps 4 and 9 take control of the range before the hint, and step 6 adds a
			// smoke effect at a one-second interval. Step 8 only draws the gauge, so cook_Steak
			// stays Idle and no hint effect is shown.
			isPlayingHint = true;
			Cook_Steak cook_Steak = Cook_Steak.Idle;
			switch (nCurStepNo)
			{
			case 1:
				cook_Steak = Cook_Steak.Dish;
				break;
			case 5:
			case 10:
				cook_Steak = Cook_Steak.Steak;
				break;
			case 4:
			case 9:
				cook_Steak = Cook_Steak.Gasrange;
				((CookSteak)nCurThema).OnGetControl();
				break;
			case 6:
				cook_Steak = Cook_Steak.Pepper;
				((CookSteak)nCurThema).ShowSmokeEffect_Interval(1f);
				break;
			case 7:
				cook_Steak = Cook_Steak.Salt;
				break;
			case 8:
				((CookSteak)nCurThema).DrawGauge();
				break;
			}
			if (!cook_Steak.Equals(Cook_Steak.Idle))
			{
				((CookSteak)nCurThema).ShowEffect(cook_Steak, this);
				sHintName = cook_Steak.ToString();
			}
		}
		else if (nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
		{
			isPlayingHint = true;
			Cook_Tomato_Juice cook_Tomato_Juice = Cook_Tomato_Juice.Idle;
			switch (nCurStepNo)
			{
			case 2:
				cook_Tomato_Juice = Cook_Tomato_Juice.glass;
				break;
			case 3:
				cook_Tomato_Juice = Cook_Tomato_Juice.Tomato;
				break;
			case 4:
				cook_Tomato_Juice = Cook_Tomato_Juice.Switch;
				break;
			case 5:
				cook_Tomato_Juice = Cook_Tomato_Juice.Blender;
				break;
			}
			if (!cook_Tomato_Juice.Equals(Cook_Tomato_Juice.Idle))
			{
				nCurThema.ShowEffect(cook_Tomato_Juice, this);
				sHintName = cook_Tomato_Juice.ToString();
			}
		}
		else if (nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice)
		{
			isPlayingHint = true;
			Cook_Pineapple_Juice cook_Pineapple_Juice = Cook_Pineapple_Juice.Idle;
			switch (nCurStepNo)
			{
			case 2:
				cook_Pineapple_Juice = Cook_Pineapple_Juice.glass;
				break;
			case 3:
				cook_Pineapple_Juice = Cook_Pineapple_Juice.Pineapple;
				break;
			case 4:
				cook_Pineapple_Juice = Cook_Pineapple_Juice.Switch;
				break;
			case 5:
				cook_Pineapple_Juice = Cook_Pineapple_Juice.Blender;
				break;
			}
			if (!cook_Pineapple_Juice.Equals(Cook_Pineapple_Juice.Idle))
			{
				nCurThema.ShowEffect(cook_Pineapple_Juice, this);
				sHintName = cook_Pineapple_Juice.ToString();
			}
		}
		else
		{
			if (nCurThemaNo != (int)ThemaInfo.Cook_Ramen)
			{
				return;
			}
			// Steps 3 and 6 hand control to the gas range. Step 4 hides the pot gauge and starts
			// the bubble effect before hinting the noodle. Step 7 shows the two-hand effect, and
			// step 8 depends on what the hands hold.
			isPlayingHint = true;
			Cook_Ramen cook_Ramen = Cook_Ramen.Idle;
			switch (nCurStepNo)
			{
			case 3:
			case 6:
				cook_Ramen = Cook_Ramen.Gasrange;
				((CookRamen)nCurThema).OnGetControl();
				break;
			case 4:
				HidePot();
				((CookRamen)nCurThema).ShowBubbleEffect();
				cook_Ramen = Cook_Ramen.Noodle;
				break;
			case 7:
				((CookRamen)nCurThema).ShowDualEffect();
				break;
			// With nothing held in either hand, no hint is shown. A held ladle moves its own
			// effect on, toward the bowl when it has contents. Otherwise the ladle itself is
			// hinted, and the right hand wins when both hold a ladle.
			case 8:
				if (objAttchLeft == null && objAttchRight == null)
				{
					break;
				}
				GameObject objLadle = null;
				if (objAttchLeft != null && objAttchLeft.name.Contains("Ladle"))
				{
					objLadle = objAttchLeft;
				}
				if (objAttchRight != null && objAttchRight.name.Contains("Ladle"))
				{
					objLadle = objAttchRight;
				}
				if (objLadle != null)
				{
					RamenLadleEvent ladleEvent = objLadle.GetComponent<RamenLadleEvent>();
					if (ladleEvent.GetInTheContents())
					{
						ladleEvent.NextEffect_Bowl();
					}
					else
					{
						ladleEvent.NextEffect();
					}
				}
				else
				{
					cook_Ramen = Cook_Ramen.Ladle;
				}
				break;
			}
			if (!cook_Ramen.Equals(Cook_Ramen.Idle))
			{
				((CookRamen)nCurThema).ShowEffect(cook_Ramen);
				sHintName = cook_Ramen.ToString();
			}
		}
	}

	/// <summary>
	/// Each call adds one pending order; GameLoop spends one per guest it spawns after the first.
	/// </summary>
	public void SetOrder(int nChairIndex)
	{
		nOrderCnt++;
	}

	/// <summary>
	/// Sets alpha to zero before activating the bell so it never flashes at full opacity. It then
	/// adds frame time each frame, so the fade-in takes about one second and may end slightly above
	/// 1.
	/// </summary>
	public IEnumerator ShowBell(int index)
	{
		Color c = bell[index].meshRender.material.GetColor("_Color");
		c.a = 0f;
		bell[index].meshRender.material.SetColor("_Color", c);
		bell[index].gameObject.SetActive(value: true);
		do
		{
			c.a += Time.deltaTime;
			bell[index].meshRender.material.SetColor("_Color", c);
			yield return null;
		}
		while (c.a < 1f);
	}

	public Guest_Manager GetGuest()
	{
		return guestManager;
	}

	/// <summary>
	/// Whole minutes of play time, capped at 6. For example, 130 s gives 2 and 400 s gives 6.
	/// </summary>
	public int GetLevel()
	{
		int nLevel = (int)(player.CurrentTimer / 60f);
		if (nLevel > 5)
		{
			nLevel = 6;
		}
		return nLevel;
	}

	/// <summary>
	/// The first guest waits 3 s. After that it is 10 minus the level: level 0 waits 10 s and level
	/// 5 waits 5 s. Level 6 gets 6 s.
	/// </summary>
	public int GetWaitTime(int level, bool bFirst)
	{
		if (bFirst)
		{
			return 3;
		}
		if (level < 6)
		{
			return 10 - level;
		}
		return 6;
	}

	public void SetTray(bool state)
	{
		isUseTray = state;
	}

	public void SetTrayObject(bool state, GameObject obj)
	{
		isUseTray = state;
		objTrayIn = obj;
	}

	public bool GetUseTray()
	{
		return isUseTray;
	}

	public void StopBgm()
	{
		soundMgr.StopBGM();
	}

	public void ChangeVolume(float volume)
	{
		soundMgr.ChangeVolume(volume);
	}

	public void PlayBGM(Sound_BGM state)
	{
		soundMgr.PlayBGM(state);
	}

	public void PlayHitSound()
	{
		soundMgr.PlayHitSound();
	}

	public void PlayOntShotSound(SoundEffect effect)
	{
		soundMgr.PlayOneshotSound(effect);
	}

	public float Get_PlayOneshotSound(SoundEffect effect)
	{
		return soundMgr.Get_PlayOneshotSound(effect);
	}

	public void PlayTwoSound(SoundEffect first, SoundEffect two, float delayTime = 0.25f)
	{
		soundMgr.PlayTwoSound(first, two, delayTime);
	}

	public void PlayThreeSound(SoundEffect first, SoundEffect two, SoundEffect three, float delayTime)
	{
		soundMgr.PlayThreeSound(first, two, three, delayTime);
	}

	/// <summary>
	/// The boom object is shown for half a second and then hidden by BoomEffect.
	/// </summary>
	public void ShowBoomEffect()
	{
		objBoom.SetActive(value: true);
		StartCoroutine(BoomEffect(0.5f));
	}

	private IEnumerator BoomEffect(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		objBoom.SetActive(value: false);
	}

	public void PlayGame()
	{
		nCurThemaNo = 954;
		corPlay = GameLoop();
		StartCoroutine(corPlay);
	}

	/// <summary>
	/// Formats curLimitTimer as mm:ss. For example, 125.7 s gives 2 minutes, then 125.7 - 120
	/// truncated to 5 seconds, so "02:05".
	/// </summary>
	public string GetTimer(float time)
	{
		int nMinute = (int)(curLimitTimer / 60f);
		int nSecond = (int)(curLimitTimer - nMinute * 60);
		return $"{nMinute:00}:{nSecond:00}";
	}

	public float CurrentLimitTimer
	{
		get
		{
			return curLimitTimer;
		}
		set
		{
			curLimitTimer = value;
			txtTimer.text = GetTimer(curLimitTimer);
		}
	}

	public void CallStudyFree()
	{
		corPlay = StudyFree();
		StartCoroutine(corPlay);
	}

	/// <summary>
	/// Gives the study round 180 s. It waits for the free-play narration plus one second, then
	/// counts down in 0.01 s steps until GameResult reports activity or time runs out.
	/// </summary>
	private IEnumerator StudyFree()
	{
		Debug.Log("StudyFree");
		CurrentLimitTimer = 180f;
		GameResult gameResult = GameObject.Find("GameResult").GetComponent<GameResult>();
		objStudyUI.SetActive(value: true);
		if (gameResult == null)
		{
			Debug.Log("result null");
		}
		Debug.Log("Play StudyFree");
		soundMgr.PlayFreeSound(nCurThemaNo + 1);
		yield return new WaitForSeconds(soundMgr.GetFreeLength(nCurThemaNo + 1) + 1f);
		do
		{
			CurrentLimitTimer -= 0.01f;
			yield return new WaitForSeconds(0.01f);
		}
		while (!gameResult.GetActivity() && !(CurrentLimitTimer <= 0f));
		// Running out of time without a result counts one failure and restarts the theme after 3
		// s.
		if (!gameResult.GetActivity())
		{
			nResult_Failed++;
			Invoke("RestartThema", 3f);
		}
		yield return null;
	}

	/// <summary>
	/// Guest-serving loop. Each pass of roughly 0.01 s may spawn a guest, advances every seated
	/// guest's state, and ticks the player's timers. Because WaitForSeconds lasts at least one
	/// frame, real time per pass can exceed 0.01 s.
	/// </summary>
	private IEnumerator GameLoop()
	{
		float fWaitTime = 0f;
		int nGuestIndex = 0;
		isResult = false;
		isFirst = true;
		int nGuestCount = 0;
		guestManager = GetComponent<Guest_Manager>();
		guestManager.enabled = true;
		player.CurrentTimer = 0f;
		player.CreatePlayer();
		// Empties all seats before the Ready animation so a restarted game starts with no guests.
		for (int i = 0; i < 3; i++)
		{
			nChairGuestIdx[i] = null;
		}
		lstGuest.Clear();
		if (objReady.activeSelf)
		{
			objReady.SetActive(value: false);
		}
		objReady.SetActive(value: true);
		// Nothing is spawned until VRConfig.isPlay turns true.
		yield return new WaitUntil(() => VRConfig.isPlay);
		do
		{
			// A guest may spawn for the first arrival, when an order is pending, or when no guest
			// is seated.
			if (isFirst || nOrderCnt >= 1 || nGuestCount == 0)
			{
				// fWaitTime grows by 0.01 per pass. For example, at level 2 after the first guest,
				// a spawn happens once it reaches 8.
				if (fWaitTime >= GetWaitTime(GetLevel(), isFirst))
				{
					if (isFirst)
					{
						isFirst = false;
					}
					else if (nOrderCnt > 0)
					{
						nOrderCnt--;
					}
					fWaitTime = 0f;
					GameObject obj = Object.Instantiate(prefabGuest);
					obj.transform.SetParent(transParentGuest);
					Guest guest = obj.GetComponent<Guest>();
					nGuestIndex = lstGuest.Count;
					// With free seats the guest is appended at the next index. When the list is
					// full, the first null slot is reused instead.
					if (nGuestIndex < 3)
					{
						lstGuest.Add(guest);
						nChairGuestIdx[nGuestIndex] = guest;
						guest.Init(nGuestIndex++, null);
						nGuestCount++;
					}
					else
					{
						int i;
						for (i = 0; i < nGuestIndex; i++)
						{
							if (lstGuest[i] == null)
							{
								break;
							}
						}
						// No free slot: the guest is initialised with index 3 through the
						// single-argument Init and is not stored in either seat array.
						if (i == nGuestIndex)
						{
							guest.Init(i);
						}
						else
						{
							lstGuest[i] = guest;
							nChairGuestIdx[i] = guest;
							nGuestIndex = i;
							nGuestCount++;
							guest.Init(nGuestIndex, null);
						}
					}
				}
				else
				{
					fWaitTime += 0.01f;
				}
			}
			for (int j = 0; j < lstGuest.Count; j++)
			{
				if (lstGuest[j] != null)
				{
					string sState = lstGuest[j].State.ToString();
					// Guest states are compared by enum name. An ordering guest whose waiting time
					// has run out is hidden and made angry; otherwise it keeps waiting.
					if (sState == "Order")
					{
						if (lstGuest[j].WaitingTime <= 0f)
						{
							lstGuest[j].gst.gameObject.SetActive(value: false);
							lstGuest[j].Angry_Fail();
						}
						else
						{
							lstGuest[j].Waiting();
						}
						continue;
					}
					if (sState == "Exit")
					{
						lstGuest[j].Exit();
						// After Exit the seat is freed in both arrays and the guest count drops,
						// which reopens the spawn condition.
						if (lstGuest[j] != null)
						{
							lstGuest[j] = null;
							nChairGuestIdx[j] = null;
							nGuestCount--;
						}
						continue;
					}
					if (sState == "Eat")
					{
						// An eating guest turns happy once its eat time is used up.
						if (lstGuest[j].fEatTimeCount <= 0f)
						{
							lstGuest[j].Happy();
						}
						else
						{
							lstGuest[j].Eating();
						}
					}
				}
			}
			player.CurrentTimer += 0.01f;
			// The limit timer runs down only in the time-limited game type.
			if (VRConfig.gametype == GameType.GAMETYPE_TIME)
			{
				player.CurrentLimitTimer -= 0.01f;
			}
			yield return new WaitForSeconds(0.01f);
		}
		while (gameObject.activeSelf && player.CurrentLife > 0 && !(player.CurrentLimitTimer <= 0f));
		if (player.CurrentLife == 0 || player.CurrentLimitTimer <= 0f)
		{
			if (!isResult)
			{
				isResult = true;
				uiMgr.ShowRankUI(nEarnCoin);
				player.GameOver();
			}
		}
		yield return null;
	}

	/// <summary>
	/// Binds nCurThema to the theme's manager, found by scene object name. The casts in Update and
	/// the effect methods depend on this binding, and it needs the "Cook" instance spawned
	/// beforehand.
	/// </summary>
	public void Init_Food_ingredients()
	{
		switch ((ThemaInfo)nCurThemaNo)
		{
		case ThemaInfo.Cook_Steak:
			nCurThema = GameObject.Find("Cook_Steak").GetComponent<CookSteak>();
			break;
		case ThemaInfo.Cook_Sandwich:
			nCurThema = GameObject.Find("Cook_Sandwich").GetComponent<ThemaMgr>();
			break;
		case ThemaInfo.Cook_Ramen:
			nCurThema = GameObject.Find("Cook_Ramen").GetComponent<CookRamen>();
			break;
		case ThemaInfo.Pre_Tomato:
			nCurThema = GameObject.Find("Pre_Tomato").GetComponent<ThemaMgr>();
			break;
		case ThemaInfo.Pre_Pineapple:
			nCurThema = GameObject.Find("Pre_Pineapple").GetComponent<ThemaMgr>();
			break;
		case ThemaInfo.Cook_Pineapple_Juice:
			nCurThema = GameObject.Find("Cook_Pineapple_Juice").GetComponent<ThemaMgr>();
			break;
		case ThemaInfo.Cook_Tomato_Juice:
			nCurThema = GameObject.Find("Cook_Tomato_Juice").GetComponent<ThemaMgr>();
			break;
		}
		// Both fruit props are enabled for every theme and then hidden again for the two
		// preparation themes.
		GameObject.Find("Cook/Cook_Sandwich/Props/Tomato").SetActive(value: true);
		GameObject.Find("Cook/Cook_Sandwich/Props/Pineapple").SetActive(value: true);
		if (nCurThemaNo == (int)ThemaInfo.Pre_Pineapple || nCurThemaNo == (int)ThemaInfo.Pre_Tomato)
		{
			GameObject.Find("Cook/Cook_Sandwich/Props/Pineapple").gameObject.SetActive(value: false);
			GameObject.Find("Cook/Cook_Sandwich/Props/Tomato").SetActive(value: false);
		}
		if (VRConfig.gamemode == GameMode.GAMEMODE_SOLO || VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
		{
			GameObject objCook = GameObject.Find("Cook");
			if (objCook != null)
			{
				Transform transWoman = objCook.gameObject.transform.Find("Woman_Set");
				if (transWoman != null)
				{
					transWoman.gameObject.SetActive(value: true);
				}
			}
		}
		// After the fade-in, solo mode loads the theme's voice and effect sounds, while study mode
		// starts the timed free-study round.
		OVRScreenFadeCustom.instance.FadeIn(delegate
		{
			if (VRConfig.gamemode == GameMode.GAMEMODE_SOLO)
			{
				LoadSound();
			}
			else if (VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
			{
				CallStudyFree();
			}
		});
	}

	/// <summary>
	/// Fades out first unless the screen is already faded, so StartFreeStudy always runs behind a
	/// dark screen.
	/// </summary>
	public void StartStudy()
	{
		LoadFreeSound();
		if (!OVRScreenFadeCustom.instance.IsFade())
		{
			OVRScreenFadeCustom.instance.FadeOut(delegate
			{
				StartFreeStudy();
			});
		}
		else
		{
			StartFreeStudy();
		}
	}

	private void StartFreeStudy()
	{
		VRConfig.gamemode = GameMode.GAMEMODE_STUDY;
		isResult = false;
		isEventExplain = false;
		// Object.Destroy takes effect at the end of the frame. The delays let SpawnCook create the
		// new "Cook" (at 1 s) before Init_Food_ingredients searches it (at 2 s).
		Object.Destroy(GameObject.Find("Cook"));
		Invoke("SpawnCook", 1f);
		Invoke("Init_Food_ingredients", 2f);
		if (curAttchObj != null)
		{
			Object.Destroy(curAttchObj);
		}
	}

	public void StudyResult()
	{
		soundMgr.StudyResult();
	}

	/// <summary>
	/// Score loses 3 points per failure, and stars step down at 90, 70, 50 and 10. For example, 4
	/// failures give 88, which is 4 stars; 31 failures give 7, which is 1 star.
	/// </summary>
	public void Result()
	{
		CancelInvoke("StudyFree");
		int nStar = 1;
		GameResult gameResult = GameObject.Find("GameResult").GetComponent<GameResult>();
		nGameScore = 100 - nResult_Failed * 3;
		if (nGameScore >= 90 && nGameScore <= 100)
		{
			nStar = 5;
		}
		else if (nGameScore >= 70)
		{
			nStar = 4;
		}
		else if (nGameScore >= 50)
		{
			nStar = 3;
		}
		else if (nGameScore >= 10)
		{
			nStar = 2;
		}
		gameResult.ShowResult(nStar);
		// Solo and study both return to the menu 5 s after the result; any other mode stays on the
		// result.
		if (VRConfig.gamemode == GameMode.GAMEMODE_SOLO)
		{
			Invoke("ResultToMain", 5f);
		}
		else if (VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
		{
			Invoke("ResultToMain", 5f);
		}
	}

	/// <summary>
	/// Resets the failure count, replaces the Cook scene at once, and binds the theme manager a
	/// second later, once the old instance is gone.
	/// </summary>
	public void StartThema()
	{
		isResult = false;
		Debug.Log("**** StartThema : VRConfig.playmode=" + VRConfig.playmode + " VRConfig.isServer=" + VRConfig.isServer);
		nResult_Failed = 0;
		Object.Destroy(GameObject.Find("Cook"));
		SpawnCook();
		Invoke("Init_Food_ingredients", 1f);
	}

	public void LoadFreeSound()
	{
		soundMgr.LoadFreeState();
	}

	public void LoadSound()
	{
		soundMgr.LoadState((ThemaInfo)nCurThemaNo, 0);
		soundMgr.LoadEffect((ThemaInfo)nCurThemaNo, 0);
	}

	/// <summary>
	/// The only place in this class that moves nCurStepNo forward; the sound manager plays that
	/// step's narration.
	/// </summary>
	public void PlaySound_Server(int step)
	{
		nCurStepNo = step;
		soundMgr.PlaySound(step);
	}

	public void NextStep(int step)
	{
		soundMgr.NextStep(step);
	}

	public void NextPlay()
	{
		soundMgr.NextPlay();
	}

	public float Get_Success_Length()
	{
		return soundMgr.Get_Success_Length();
	}

	/// <summary>
	/// Counts a success and opens the explanation phase, during which FailPlay and DetachFromHand
	/// do nothing.
	/// </summary>
	public void Success()
	{
		isEventExplain = true;
		nResult_Success++;
		soundMgr.Success();
	}

	public void SuccessPlay()
	{
		Debug.Log("Call SuccessPlay");
		nResult_Success++;
		isEventExplain = true;
		soundMgr.SuccessPlay();
	}

	public void ExplainPlay()
	{
		soundMgr.ExplainPlay();
	}

	public void Fail()
	{
		soundMgr.Fail();
	}

	/// <summary>
	/// Unlike FailPlay, this counts every call, with no explanation check and no time window.
	/// </summary>
	public void Fail_Renew()
	{
		soundMgr.Fail();
		nResult_Failed++;
	}

	/// <summary>
	/// At most one failure is counted per 5 s window, but the fail sound plays on every call. For
	/// example, two wrong grabs 2 s apart count one failure and play the sound twice.
	/// </summary>
	public void FailPlay()
	{
		if (!GetEventExplain())
		{
			if (!isFailDelay)
			{
				nResult_Failed++;
				fFailDelay = FAIL_DELAY_TIME;
				isFailDelay = true;
			}
			soundMgr.FailPlay();
		}
	}

	private void Set_Can_PlayEffect2()
	{
		Can_PlayEffect2 = true;
	}

	/// <summary>
	/// Starts the looping baking sound and the steak smoke; nCurThema must be the steak manager
	/// here.
	/// </summary>
	public void PlayEffect_MeatBake_Interval()
	{
		soundMgr.PlayEffectLoop((int)SoundEffect.Baking);
		((CookSteak)nCurThema).ShowSmokeEffect();
	}

	public void PlayEffect_MeatBake()
	{
		Invoke("PlayEffect_MeatBake_Interval", 3f);
	}

	/// <summary>
	/// Needs an exact "Pan" or "Pot", whereas SetGasrange matches any name containing them. Any
	/// other name reads as off.
	/// </summary>
	public bool IsGasrange(string obj_name)
	{
		if (obj_name.Equals("Pan"))
		{
			return isGas_Pan;
		}
		if (obj_name.Equals("Pot"))
		{
			return isGas_Pot;
		}
		return false;
	}

	public void SetGasrange(string obj_name, bool state)
	{
		// Pan is tested first, so a name containing both words sets only the pan flag.
		if (obj_name.Contains("Pan"))
		{
			isGas_Pan = state;
		}
		else if (obj_name.Contains("Pot"))
		{
			isGas_Pot = state;
		}
	}

	public void PlayBubble(bool state)
	{
		soundMgr.PlayBubble(state);
	}

	public void PlayBake(bool state)
	{
		soundMgr.PlayBake(state);
	}

	public void PlayMixer(bool state)
	{
		soundMgr.PlayMixer(state);
	}

	/// <summary>
	/// Host modes and above record the gas state and delay the on-sound by a second. Lower modes
	/// only play the generic gas sound after a second and leave isGas_Pan and isGas_Pot unchanged.
	/// </summary>
	public void GasOn(string obj_name, bool state)
	{
		if (VRConfig.gamemode >= GameMode.GAMEMODE_HOST)
		{
			StartCoroutine(PlayGasSound_Game(obj_name, state));
		}
		else
		{
			Invoke("GasOn_Interval", 1f);
		}
	}

	public void GasOff(string obj_name, bool state)
	{
		StartCoroutine(PlayGasSound_Game(obj_name, state));
	}

	/// <summary>
	/// The flag changes immediately; only turning on waits a second before the sound, while turning
	/// off is heard at once.
	/// </summary>
	public IEnumerator PlayGasSound_Game(string obj_name, bool state)
	{
		SetGasrange(obj_name, state);
		if (state)
		{
			yield return new WaitForSeconds(1f);
		}
		soundMgr.PlayGasSound_Game(obj_name, state);
	}

	public void GasOn_Interval()
	{
		soundMgr.GasOn();
	}

	public void RepeatEffectOn(SoundEffect eff)
	{
		soundMgr.RepeatEffectOn(eff);
	}

	public void RepeatEffectOff()
	{
		soundMgr.GasOff();
		soundMgr.StopEffect();
	}

	public void RepeatEffectOn3(SoundEffect eff)
	{
		soundMgr.RepeatEffectOn3(eff);
	}

	public void RepeatEffectOff3()
	{
		soundMgr.RepeatEffectOff3();
	}

	public void PlayMixer()
	{
		soundMgr.MixerOn();
	}

	public void StopMixer()
	{
		soundMgr.MixerOff();
	}

	public void PlayEffect(int index)
	{
		soundMgr.PlayEffect(index);
	}

	public void PlayEffect(SoundEffect eff)
	{
		soundMgr.SetEffect(eff);
	}

	/// <summary>
	/// Dropped silently during the two seconds after SpawnCook.
	/// </summary>
	public void PlayEffect2(SoundEffect eff)
	{
		if (Can_PlayEffect2)
		{
			soundMgr.PlayEffect2(eff);
		}
	}

	public void PlayEffect3(SoundEffect eff)
	{
		soundMgr.PlayEffect3(eff);
	}

	public void PlayEffect_Loop(int index)
	{
		soundMgr.PlayEffectLoop(index);
	}

	public void StopEffect()
	{
		soundMgr.StopEffect();
	}

	public bool GetMoveObjStatus()
	{
		if (moveObj == null)
		{
			return false;
		}
		return true;
	}

	public GameObject GetMoveObject()
	{
		return moveObj;
	}

	/// <summary>
	/// Places a sandwich on the dish and moves the narration to step 4.
	/// </summary>
	public void MakeSandwich()
	{
		Object.Instantiate(objSandwich, objDish.transform);
		NextStep(4);
	}

	public void CancelSendState()
	{
		soundMgr.CancelSendState();
	}

	/// <summary>
	/// Reacts to a correct grab by advancing the held object's own effect through SendMessage.
	/// Receivers are optional, so objects without the handler are ignored.
	/// </summary>
	public void CheckPickUp(GameObject obj, Handedness hand)
	{
		switch ((ThemaInfo)nCurThemaNo)
		{
		case ThemaInfo.Pre_Tomato:
			switch (nCurStepNo)
			{
			case 2:
			case 3:
			case 5:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Steak:
			switch (nCurStepNo)
			{
			case 1:
			case 5:
			case 6:
			case 7:
			case 10:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Ramen:
			switch (nCurStepNo)
			{
			case 4:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			case 7:
				// Once both hands have held the pair, the step has succeeded; a later grab adds nothing.
				if (objAttchLeft != null && objAttchRight != null)
				{
					break;
				}
				if (hand == Handedness.Left)
				{
					objAttchLeft = obj;
					obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					objAttchRight = obj;
					obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				}
				if (objAttchLeft != null && objAttchRight != null)
				{
					// Both names must be substrings of "Bowl,Ladle". For example, Bowl in the left
					// hand and Ladle in the right counts as one success.
					string sPair = "Bowl,Ladle";
					if (sPair.Contains(objAttchLeft.name) && sPair.Contains(objAttchRight.name))
					{
						SuccessPlay();
					}
				}
				break;
			// At step 8 a ladle moves its effect toward the bowl when it carries contents, and
			// otherwise toward the pot. A bowl shows its next effect only when filled, and
			// otherwise hides its hint.
			case 8:
				if (obj.name.Contains("Ladle"))
				{
					RamenLadleEvent ladleEvent = obj.GetComponent<RamenLadleEvent>();
					if (ladleEvent.GetInTheContents())
					{
						ladleEvent.NextEffect_Bowl();
					}
					else
					{
						ladleEvent.NextEffect();
					}
				}
				else if (obj.name.Contains("Bowl"))
				{
					BowlEvent bowlEvent = obj.GetComponent<BowlEvent>();
					if (bowlEvent.GetInTheContents())
					{
						bowlEvent.NextEffect();
					}
					else
					{
						bowlEvent.HideEffect();
					}
				}
				break;
			}
			break;
		case ThemaInfo.Pre_Pineapple:
			switch (nCurStepNo)
			{
			case 2:
			case 3:
			case 5:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Tomato_Juice:
		case ThemaInfo.Cook_Pineapple_Juice:
			switch (nCurStepNo)
			{
			case 2:
			case 3:
			case 5:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			case 4:
				obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Sandwich:
			switch (nCurStepNo)
			{
			case 1:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Integer-hand variant where 1 means left. At Ramen step 7 it has no early exit, and at step 8
	/// it also records the grabbing hand. Its juice steps 2, 3 and 6 advance effects while 4 and 5
	/// hide them, and its sandwich steps stop at 7.
	/// </summary>
	public void CheckPickUp(GameObject obj, int hand)
	{
		switch ((ThemaInfo)nCurThemaNo)
		{
		case ThemaInfo.Pre_Tomato:
			switch (nCurStepNo)
			{
			case 2:
			case 3:
			case 5:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Steak:
			switch (nCurStepNo)
			{
			case 1:
			case 5:
			case 6:
			case 7:
			case 10:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Ramen:
			switch (nCurStepNo)
			{
			case 4:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			case 7:
				if (hand == 1)
				{
					objAttchLeft = obj;
					obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					objAttchRight = obj;
					obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				}
				if (objAttchLeft != null && objAttchRight != null)
				{
					string sPair = "Bowl,Ladle";
					if (sPair.Contains(objAttchLeft.name) && sPair.Contains(objAttchRight.name))
					{
						SuccessPlay();
					}
				}
				break;
			case 8:
				if (hand == 1)
				{
					objAttchLeft = obj;
					obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					objAttchRight = obj;
					obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				}
				if (obj.name.Contains("Ladle"))
				{
					RamenLadleEvent ladleEvent = obj.GetComponent<RamenLadleEvent>();
					if (ladleEvent.GetInTheContents())
					{
						ladleEvent.NextEffect_Bowl();
					}
					else
					{
						ladleEvent.NextEffect();
					}
				}
				else if (obj.name.Contains("Bowl"))
				{
					BowlEvent bowlEvent = obj.GetComponent<BowlEvent>();
					if (bowlEvent.GetInTheContents())
					{
						bowlEvent.NextEffect();
					}
					else
					{
						bowlEvent.HideEffect();
					}
				}
				break;
			}
			break;
		case ThemaInfo.Pre_Pineapple:
			switch (nCurStepNo)
			{
			case 2:
			case 3:
			case 5:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Tomato_Juice:
		case ThemaInfo.Cook_Pineapple_Juice:
			switch (nCurStepNo)
			{
			case 2:
			case 3:
			case 6:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			case 4:
			case 5:
				obj.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		case ThemaInfo.Cook_Sandwich:
			switch (nCurStepNo)
			{
			case 1:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
				obj.SendMessage("NextEffect", SendMessageOptions.DontRequireReceiver);
				break;
			}
			break;
		}
	}

	public void PickUp_Network_Free(GameObject obj, Hand hand)
	{
	}

	/// <summary>
	/// Records the object as both attached and moving. It then checks the name against
	/// GetRequireObject; the match is case-sensitive, so the required text must appear with the
	/// same casing.
	/// </summary>
	public void PickUp(GameObject obj, Handedness hand)
	{
		curAttchObj = obj;
		moveObj = obj;
		string requireObject = GetRequireObject();
		// For the ladle-and-bowl steps only objects whose names occur in "Ladle,Bowl" react; any
		// other grab is ignored rather than counted as a failure.
		if (requireObject.Equals("Ladle,Bowl"))
		{
			if (requireObject.Contains(obj.name))
			{
				CheckPickUp(obj, hand);
			}
		}
		else if (!requireObject.Equals("none") && !obj.name.Contains(requireObject))
		{
			// A wrong object counts as a failure unless the step requires nothing ("none").
			FailPlay();
		}
		else
		{
			CheckPickUp(obj, hand);
		}
	}

	/// <summary>
	/// Same decision as the Handedness overload, routed to the integer CheckPickUp.
	/// </summary>
	public void PickUp(GameObject obj, int hand)
	{
		curAttchObj = obj;
		moveObj = obj;
		string requireObject = GetRequireObject();
		if (requireObject.Equals("Ladle,Bowl"))
		{
			if (requireObject.Contains(obj.name))
			{
				CheckPickUp(obj, hand);
			}
		}
		else if (!requireObject.Equals("none") && !obj.name.Contains(requireObject))
		{
			FailPlay();
		}
		else
		{
			CheckPickUp(obj, hand);
		}
	}

	/// <summary>
	/// Maps the theme and step to the text that a grabbed object's name must contain.
	/// Cook_Sandwich's unlisted steps and unlisted themes return "none"; other themes return
	/// string.Empty for unlisted steps.
	/// </summary>
	public string GetRequireObject()
	{
		string result = string.Empty;
		switch ((ThemaInfo)nCurThemaNo)
		{
		case ThemaInfo.Pre_Tomato:
			switch (nCurStepNo)
			{
			case 2:
			case 5:
				result = "tomato";
				break;
			case 3:
				result = "knife";
				break;
			}
			break;
		case ThemaInfo.Pre_Pineapple:
			switch (nCurStepNo)
			{
			case 2:
				result = "pineapple";
				break;
			case 3:
				result = "knife";
				break;
			}
			break;
		case ThemaInfo.Cook_Sandwich:
			switch (nCurStepNo)
			{
			case 1:
				result = "Dish";
				break;
			case 3:
			case 7:
				result = "bread";
				break;
			case 4:
				result = "Cabbage";
				break;
			case 5:
				result = "tomato";
				break;
			case 6:
				result = "Ham";
				break;
			default:
				result = "none";
				break;
			}
			break;
		case ThemaInfo.Cook_Steak:
			switch (nCurStepNo)
			{
			case 1:
				result = "Dish";
				break;
			case 5:
			case 10:
				result = "Steak";
				break;
			case 6:
				result = "Pepper";
				break;
			case 7:
				result = "Salt";
				break;
			}
			break;
		case ThemaInfo.Cook_Ramen:
			switch (nCurStepNo)
			{
			case 3:
			case 6:
				result = "Gasrange";
				break;
			case 4:
				result = "noodle";
				break;
			case 7:
			case 8:
				result = "Ladle,Bowl";
				break;
			}
			break;
		case ThemaInfo.Cook_Tomato_Juice:
			switch (nCurStepNo)
			{
			case 2:
				result = "glass";
				break;
			case 3:
				result = "tomato";
				break;
			case 4:
				result = "dial";
				break;
			case 5:
				result = "blender_cup";
				break;
			}
			break;
		case ThemaInfo.Cook_Pineapple_Juice:
			switch (nCurStepNo)
			{
			case 2:
				result = "glass";
				break;
			case 3:
				result = "pineapple";
				break;
			case 4:
				result = "dial";
				break;
			case 5:
				result = "blender_cup";
				break;
			}
			break;
		default:
			result = "none";
			break;
		}
		return result;
	}

	/// <summary>
	/// Re-arms the hint in Update and clears the hint name reported by GetHintName.
	/// </summary>
	public void ShowHint()
	{
		isPlayingHint = false;
		sHintName = string.Empty;
	}

	public bool GetEventExplain()
	{
		return isEventExplain;
	}

	/// <summary>
	/// During an explanation nothing happens, not even clearing curAttchObj. Releasing the noodle
	/// at Ramen step 4 asks it to show its hint. moveObj keeps the released object.
	/// </summary>
	public void DetachFromHand(GameObject obj, Hand hand)
	{
		if (GetEventExplain())
		{
			return;
		}
		string requireObject = GetRequireObject();
		if (nCurThemaNo == (int)ThemaInfo.Cook_Ramen)
		{
			switch (nCurStepNo)
			{
			case 4:
				if (obj.name.Contains(requireObject))
				{
					obj.SendMessage("OnHint", SendMessageOptions.DontRequireReceiver);
				}
				break;
			}
		}
		curAttchObj = null;
	}

	public void HandRelease(Hand hand, GameObject obj)
	{
		// Only non-server clients go further, and the blender dial and gas-range objects return
		// early.
		if (!VRConfig.isServer && VRConfig.playmode == Playmode.PLAYMODE_CLIENT)
		{
			Debug.Log("HandRelease: obj=" + obj.name);
			if (obj.name.Equals("blender_dial") || obj.name.Contains("Gasrange_"))
			{
				return;
			}
			Vector3 position = obj.transform.position;
			Quaternion rotation = obj.transform.rotation;
			Vector3 linearVelocity = obj.GetComponent<Rigidbody>().linearVelocity;
			Vector3 angularVelocity = obj.GetComponent<Rigidbody>().angularVelocity;
		}
	}

	public void SendDivide(int id)
	{
	}

	public void SendSwitch(int id, int on)
	{
	}

	public bool GetAttachObj()
	{
		if (curAttchObj == null)
		{
			return false;
		}
		return true;
	}

	public string GetAttachName()
	{
		if (curAttchObj != null)
		{
			return curAttchObj.name;
		}
		return "";
	}

	public string GetHintName()
	{
		return sHintName;
	}

	public void StartTalking()
	{
		GameObject objWoman = GameObject.Find("Woman_Set");
		if (objWoman != null)
		{
			objWoman.GetComponent<Woman>().StartTalking();
		}
	}

	public void StopTalking()
	{
		GameObject objWoman = GameObject.Find("Woman_Set");
		if (objWoman != null)
		{
			objWoman.GetComponent<Woman>().StopTalking();
		}
	}

	public void Success_Action()
	{
		StartAction(1);
	}

	public void Failed_Action()
	{
		StartAction(0);
	}

	public void StartAction(int type)
	{
		GameObject objWoman = GameObject.Find("Woman_Set");
		if (objWoman != null)
		{
			objWoman.GetComponent<Woman>().StartAction(type);
		}
	}

	public void AttachTongs()
	{
		isAttachTongs = true;
	}

	public void DetachTongs()
	{
		isAttachTongs = false;
	}

	public bool GetTongs()
	{
		return isAttachTongs;
	}

	/// <summary>
	/// Starts only if the gauge is hidden, so repeated calls do not restart the one-second fill.
	/// </summary>
	public void DrawPotGauge()
	{
		if (!imgPot.gameObject.activeSelf)
		{
			curTime = 1f;
			imgPot.gameObject.SetActive(value: true);
		}
	}

	public void HidePot()
	{
		imgPot.gameObject.SetActive(value: false);
		imgPot.fillAmount = 0f;
	}

	public void CookDelivery(int index, bool state)
	{
	}

	public int GetThemaNumber()
	{
		return nCurThemaNo;
	}

	/// <summary>
	/// Both branches move the theme forward by one. IsNext stays true while the result is below the
	/// number of ThemaInfo names.
	/// </summary>
	public void Next_Study()
	{
		int nThemaCount = System.Enum.GetNames(typeof(ThemaInfo)).Length;
		if (nCurThemaNo + 1 == nThemaCount)
		{
			nCurThemaNo = nThemaCount;
		}
		else
		{
			nCurThemaNo++;
		}
	}

	/// <summary>
	/// Clamps at zero. For example, from 1 it goes to 0 and from 0 it stays at 0.
	/// </summary>
	public void Prev_Study()
	{
		if (nCurThemaNo - 1 <= 0)
		{
			nCurThemaNo = 0;
		}
		else
		{
			nCurThemaNo--;
		}
	}

	public bool IsPrev()
	{
		if (nCurThemaNo > 0)
		{
			return true;
		}
		return false;
	}

	public bool IsNext()
	{
		if (nCurThemaNo < System.Enum.GetNames(typeof(ThemaInfo)).Length)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Behind a fade-out it rebuilds Cook. It restarts study after 2 s or the theme after 4 s,
	/// drops the held object, and fades back in after 3 s.
	/// </summary>
	public void RestartThema()
	{
		soundMgr.AllStopEffect();
		OVRScreenFadeCustom.instance.FadeOut(delegate
		{
			Object.Destroy(GameObject.Find("Cook"));
			Object.Instantiate(Resources.Load<GameObject>("Thema/Cook")).name = "Cook";
			if (VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
			{
				Invoke("StartStudy", 2f);
			}
			else
			{
				Invoke("StartThema", 4f);
			}
			if (curAttchObj != null)
			{
				Object.Destroy(curAttchObj);
			}
			Invoke("Clear", 3f);
		});
	}

	public void AllStopEffect()
	{
		soundMgr.AllStopEffect();
	}

	/// <summary>
	/// Advances only while a later theme exists; from the last theme it returns to the menu
	/// instead.
	/// </summary>
	public void NextThema()
	{
		if (nCurThemaNo < System.Enum.GetNames(typeof(ThemaInfo)).Length - 1)
		{
			OVRScreenFadeCustom.instance.FadeOut(delegate
			{
				NextThema_Interval();
			});
		}
		else
		{
			ThemaMenu();
		}
	}

	/// <summary>
	/// Leaves study mode for solo, turns both gas flags off, stops all audio and UI, marks the
	/// result as handled and goes to the menu.
	/// </summary>
	public void ResultToMain()
	{
		if (VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
		{
			VRConfig.gamemode = GameMode.GAMEMODE_SOLO;
		}
		isGas_Pan = false;
		isGas_Pot = false;
		soundMgr.Main_AllStop();
		uiMgr.CloseRankUI();
		StopBgm();
		isResult = true;
		ThemaMenu();
	}

	/// <summary>
	/// VRConfig.bCheat stops repeated calls until Thema_Menu_Interval clears it. Only the host
	/// reacts, jumping to the menu 2 s after the fade.
	/// </summary>
	public void CheatThema()
	{
		if (VRConfig.bCheat)
		{
			return;
		}
		VRConfig.bCheat = true;
		if (VRConfig.playmode == Playmode.PLAYMODE_HOST)
		{
			if (VRConfig.gamemode == GameMode.GAMEMODE_STUDY)
			{
				VRConfig.gamemode = GameMode.GAMEMODE_SOLO;
			}
			isGas_Pan = false;
			isGas_Pot = false;
			soundMgr.AllStopEffect();
			OVRScreenFadeCustom.instance.FadeOut(delegate
			{
				Invoke("Thema_Menu_Interval", 2f);
			});
		}
	}

	public void AllStopSound()
	{
		soundMgr.Main_AllStop();
	}

	/// <summary>
	/// StopAllCoroutines already halts GameLoop or StudyFree; corPlay is then set to null so
	/// nothing refers to the stopped routine.
	/// </summary>
	public void ThemaMenu()
	{
		AllStopSound();
		StopAllCoroutines();
		if (corPlay != null)
		{
			StopCoroutine(corPlay);
			corPlay = null;
		}
		player.objGameUI.SetActive(value: false);
		uiMgr.CloseRankUI();
		OVRScreenFadeCustom.instance.FadeOut(delegate
		{
			Thema_Menu_Interval();
		});
	}

	/// <summary>
	/// The delays order the rebuild: spawn at 1 s, fade in at 2 s, then start the new theme at 3 s.
	/// </summary>
	public void NextThema_Interval()
	{
		nCurThemaNo++;
		Object.Destroy(GameObject.Find("Cook"));
		Invoke("SpawnCook", 1f);
		Invoke("StartThema", 3f);
		if (curAttchObj != null)
		{
			Object.Destroy(curAttchObj);
		}
		Invoke("Clear", 2f);
	}

	/// <summary>
	/// Tears down the held object, study UI and Cook scene, then shows the cafe for the current
	/// grade and moves the UI to the menu.
	/// </summary>
	public void Thema_Menu_Interval()
	{
		Debug.Log("Thema_Menu_Interval Call");
		if (curAttchObj != null)
		{
			Object.Destroy(curAttchObj);
		}
		objStudyUI.SetActive(value: false);
		Object.Destroy(GameObject.Find("Cook"));
		ui_upgrade.ShowCafe(VRConfig.grade);
		uiMgr.OnMove_Menu();
		VRConfig.bCheat = false;
	}

	/// <summary>
	/// SpawnCook runs at 1 s and StartThema at 4 s, behind the fade-out. The fade-in comes 3 s
	/// after the fade completes.
	/// </summary>
	public void Restart()
	{
		Debug.Log("Restart");
		soundMgr.AllStopEffect();
		Object.Destroy(GameObject.Find("Cook"));
		Invoke("SpawnCook", 1f);
		Invoke("StartThema", 4f);
		OVRScreenFadeCustom.instance.FadeOut(delegate
		{
			if (curAttchObj != null)
			{
				Object.Destroy(curAttchObj);
			}
			Invoke("Clear", 3f);
		});
	}

	/// <summary>
	/// Set_glass waits until 2.5 s so the Cook_Juice object spawned at 2 s exists when it is looked
	/// up.
	/// </summary>
	public void Restart_Juice()
	{
		Object.Destroy(GameObject.Find("Cook"));
		Invoke("SpawnCook", 2f);
		Invoke("Set_glass", 2.5f);
		OVRScreenFadeCustom.instance.FadeOut(delegate
		{
			if (curAttchObj != null)
			{
				Object.Destroy(curAttchObj);
			}
			Invoke("Clear", 1f);
		});
	}

	/// <summary>
	/// Places the glass, binds the theme manager, and jumps the narration straight to step 3.
	/// </summary>
	public void Set_glass()
	{
		GameObject.Find("Cook_Juice").GetComponent<JuiceManager>().Set_glass();
		Init_Food_ingredients();
		NextStep(3);
	}

	/// <summary>
	/// Builds a fresh Cook from Resources/Thema/Cook under the fixed name that other methods search
	/// for. Host mode hides the host figure and recreates the player, and other non-server
	/// instances hide the game UI.
	/// </summary>
	public void SpawnCook()
	{
		Can_PlayEffect2 = false;
		GameObject objCook = Object.Instantiate(Resources.Load<GameObject>("Thema/Cook"));
		objCook.name = "Cook";
		if (VRConfig.gamemode == GameMode.GAMEMODE_HOST)
		{
			objCook.transform.Find("Woman_Set").gameObject.SetActive(value: false);
			player.CreatePlayer();
		}
		else if (!VRConfig.isServer)
		{
			player.objGameUI.SetActive(value: false);
		}
		Invoke("Set_Can_PlayEffect2", 2f);
	}

	private void Clear()
	{
		OVRScreenFadeCustom.instance.FadeIn();
	}

	public void Destroy_AttachObj()
	{
		Object.Destroy(curAttchObj);
	}

	public void Success_Put_Fruit()
	{
		soundMgr.Success_Put_Fruit();
	}
}
