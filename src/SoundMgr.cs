/*
 * Plays every sound of a lesson: looping background music, one-shot and looping effects, and step
 * narration whose end times drive the lesson through Invoke calls. LoadState loads a theme's
 * narration clips from Resources and plays step 0. PlaySound then schedules, by method name, the
 * next step (NextPlay), a hint (ShowHint), the end of an explanation (OffExplain), the pot gauge,
 * the end of talking and, after the last clip, StudyResult. currentStep, themaNo and the clip
 * lists are shared by these methods, and step, theme and explanation state are mirrored into
 * GameMgr. Success and failure paths cancel pending narration calls and schedule a repeat of the
 * current or next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundMgr : MonoBehaviour
{
    /// <summary>
    /// Narration clips, indexed by step; replaced by LoadState or LoadFreeState.
    /// </summary>
    [SerializeField]
    AudioClip[] lstAudioClip = null;
    /// <summary>
    /// Judgement clips, indexed by Sound_Judge values.
    /// </summary>
    [SerializeField]
    AudioClip[] lstAudioSF = null;
    /// <summary>
    /// Narration channel used by PlaySound, RepeatSound and the judgement sounds. They stop it
    /// before each new clip, which also cuts off one-shots still playing on it, so two voices do
    /// not overlap.
    /// </summary>
    [SerializeField]
    AudioSource audioSource;
    [SerializeField]
    AudioSource audioEffect;
    [SerializeField]
    AudioSource audioOneshotEffect;
    [SerializeField]
    AudioSource audioEffect2;
    [SerializeField]
    AudioSource audioEffect3;
    [SerializeField]
    AudioSource audioSourceBGM;
    /// <summary>
    /// These are created in Start, one per looping appliance sound, so each can be stopped on its
    /// own. Methods that touch them need Start to have run.
    /// </summary>
    private AudioSource asGasrangeLeft;
    private AudioSource asGasrangeRight;
    private AudioSource asBake;
    private AudioSource asBoil;
    private AudioSource asMixer;
    private ThemaInfo themaNo;

    /// <summary>
    /// Index into lstAudioClip of the narration step in progress.
    /// </summary>
    private int currentStep = -1;

    [SerializeField]
    AudioClip[] lstEffectClip = null;

    [SerializeField]
    AudioClip[] lstBgmClip = null;

    /// <summary>
    /// Seconds added after a narration clip before NextPlay moves to the next step.
    /// </summary>
    private float DELAY_TIME = 1.4f;

    private bool isFail = false;

    void Start()
    {
        asGasrangeLeft = gameObject.AddComponent<AudioSource>();
        asGasrangeRight = gameObject.AddComponent<AudioSource>();
        asBake = gameObject.AddComponent<AudioSource>();
        asBoil = gameObject.AddComponent<AudioSource>();
        asMixer = gameObject.AddComponent<AudioSource>();

        // Keeps audioEffect playing while AudioListener.pause is set.
        audioEffect.ignoreListenerPause = true;
    }

    public void ChangeVolume(float volume)
    {
        audioSourceBGM.volume = volume;
    }

    public void StopBGM()
    {
        if (audioSourceBGM.isPlaying)
            audioSourceBGM.Stop();
    }

    public void PlayBGM(Sound_BGM state)
    {
        if (audioSourceBGM.isPlaying)
            audioSourceBGM.Stop();

        // The enum value is the index into lstBgmClip, so the clip order in the inspector must
        // follow Sound_BGM.
        audioSourceBGM.clip = lstBgmClip[(int)state];
        audioSourceBGM.loop = true;
        audioSourceBGM.Play();
    }

    public void PlayHitSound()
    {
        PlayOneshotSound(SoundEffect.CatAttack1);
        StartCoroutine(PlayOneshotSound_Interval(SoundEffect.CatAttack2, 0.25f));
    }

    /// <summary>
    /// The first clip plays at once and the second after delayTime through a coroutine, which
    /// Main_AllStop can cancel before it sounds.
    /// </summary>
    public void PlayTwoSound(SoundEffect first, SoundEffect two, float delayTime)
    {
        PlayOneshotSound(first);
        StartCoroutine(PlayOneshotSound_Interval(two, delayTime));
    }

    public void PlayThreeSound(SoundEffect first, SoundEffect two, SoundEffect three, float delayTime)
    {
        PlayOneshotSound(first);
        StartCoroutine(PlayOneshotSound_Interval(two, delayTime));
        // The third sound follows the second by the same delay.
        StartCoroutine(PlayOneshotSound_Interval(three, delayTime * 2));
    }

    public void PlayOneshotSound(SoundEffect effect)
    {
        audioOneshotEffect.PlayOneShot(lstEffectClip[(int)effect]);
    }

    /// <summary>
    /// Returns the clip length so a caller can wait for the sound to end.
    /// </summary>
    public float Get_PlayOneshotSound(SoundEffect effect)
    {
        PlayOneshotSound(effect);

        return lstEffectClip[(int)effect].length;
    }


    IEnumerator PlayOneshotSound_Interval(SoundEffect effect, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        PlayOneshotSound(effect);
    }

    public void SetEffect(SoundEffect eff)
    {
        PlayEffect((int)eff);
    }


    /// <summary>
    /// PlayOneShot leaves audioEffect.clip unchanged, so it does not affect what PlayEffectLoop()
    /// replays.
    /// </summary>
    public void PlayEffect(int index)
    {
        audioEffect.PlayOneShot(lstEffectClip[index]);
    }

    public void PlayEffectLoop(int index)
    {
        audioEffect.clip = lstEffectClip[index];
        audioEffect.loop = true;
        audioEffect.Play();
    }

    /// <summary>
    /// Loops the clip already on audioEffect, which in this class only PlayEffectLoop(int) sets.
    /// </summary>
    public void PlayEffectLoop()
    {
        audioEffect.loop = true;
        audioEffect.Play();
    }

    public void Main_AllStopEffect()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
            audioSource.loop = false;
        }

        AllStopEffect();
    }

    /// <summary>
    /// Besides stopping narration and effects, StopAllCoroutines drops delayed one-shots, the
    /// free-play second clip and a pending StudyResult_Interval.
    /// </summary>
    public void Main_AllStop()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
            audioSource.loop = false;
        }

        StopAllCoroutines();
        AllStopEffect();
    }

    public void AllStopEffect()
    {
        // Only these Invoke names are cancelled. ShowHint, OffExplain, StopTalking, Mixer_Ing and
        // DrawPotGauge can still fire after a stop.
        CancelInvoke("NextPlay");
        CancelInvoke("FailRepeatPlay");
        CancelInvoke("RepeatPlay");
        CancelInvoke("SendState");
        CancelInvoke("SuccessPlay_Interval");
        CancelInvoke("StudyResult");
        CancelInvoke("GameResult");

        // audioOneshotEffect and the BGM source are not touched here, so one-shots and music keep
        // playing.
        if (audioEffect.isPlaying)
        {
            audioEffect.Stop();
            audioEffect.loop = false;
        }

        if (audioEffect2.isPlaying)
        {
            audioEffect2.Stop();
            audioEffect2.loop = false;
        }

        if (audioEffect3.isPlaying)
        {
            audioEffect3.Stop();
            audioEffect3.loop = false;
        }

        if (asGasrangeLeft.isPlaying)
        {
            asGasrangeLeft.Stop();
            asGasrangeLeft.loop = false;
        }

        if (asGasrangeRight.isPlaying)
        {
            asGasrangeRight.Stop();
            asGasrangeRight.loop = false;
        }

        if (asBake.isPlaying)
        {
            asBake.Stop();
            asBake.loop = false;
        }

        if (asBoil.isPlaying)
        {
            asBoil.Stop();
            asBoil.loop = false;
        }

        if (asMixer.isPlaying)
        {
            asMixer.Stop();
            asMixer.loop = false;
        }
    }

    public void StopEffect()
    {
        audioEffect.Stop();
        audioEffect.loop = false;
    }

    /// <summary>
    /// Each of these toggles stops its source first, then either loops its fixed clip from the
    /// start or leaves the source stopped and non-looping.
    /// </summary>
    public void PlayBubble(bool state)
    {
        if (asBoil.isPlaying)
            asBoil.Stop();

        if (state == true)
        {
            asBoil.clip = lstEffectClip[(int)SoundEffect.Water];
            asBoil.loop = true;

            asBoil.Play();
        }
        else
        {
            asBoil.loop = false;

            asBoil.Stop();
        }
    }

    public void PlayBake(bool state)
    {
        if (asBake.isPlaying)
            asBake.Stop();

        if (state == true)
        {
            asBake.clip = lstEffectClip[(int)SoundEffect.Baking];
            asBake.loop = true;
            asBake.Play();
        }
        else
        {
            asBake.loop = false;

            asBake.Stop();
        }

    }

    public void PlayMixer(bool state)
    {
        if (asMixer.isPlaying)
            asMixer.Stop();

        if (state == true)
        {
            asMixer.clip = lstEffectClip[(int)SoundEffect.MixerIng];
            asMixer.loop = true;
            asMixer.Play();
        }
        else
        {
            asMixer.loop = false;

            asMixer.Stop();
        }
    }

    /// <summary>
    /// obj_name picks the burner: "Pan" uses the left source and "Pot" the right, and any other
    /// name does nothing. Turning the Pan burner off also stops the bake loop, while turning the
    /// Pot off leaves the boil loop running.
    /// </summary>
    public void PlayGasSound_Game(string obj_name, bool state)
    {
        if (obj_name == "Pan")
        {
            if (asGasrangeLeft.isPlaying)
                asGasrangeLeft.Stop();

            if (state == true)
            {
                asGasrangeLeft.clip = lstEffectClip[(int)SoundEffect.GasIng];
                asGasrangeLeft.loop = true;
                asGasrangeLeft.Play();
            }
            else
            {
                if (asBake.isPlaying)
                    asBake.Stop();

                asGasrangeLeft.loop = false;
                asGasrangeLeft.Stop();
            }
        }
        else if (obj_name == "Pot")
        {
            if (asGasrangeRight.isPlaying)
                asGasrangeRight.Stop();

            if (state == true)
            {
                asGasrangeRight.clip = lstEffectClip[(int)SoundEffect.GasIng];
                asGasrangeRight.loop = true;
                asGasrangeRight.Play();
            }
            else
            {
                asGasrangeRight.loop = false;
                asGasrangeRight.Stop();
            }
        }

    }

    /// <summary>
    /// Uses audioEffect2, the same source as RepeatEffectOn and PlayEffect2, so any of these calls
    /// replaces the other's clip.
    /// </summary>
    public void GasOn()
    {
        audioEffect2.clip = lstEffectClip[(int)SoundEffect.GasIng];
        audioEffect2.loop = true;
        audioEffect2.Play();
    }

    public void GasOff()
    {
        audioEffect2.Stop();
        audioEffect2.loop = false;
    }

    public void MixerOn()
    {
        PlayOneshotSound(SoundEffect.MixerOn);
        // The mixer loop starts once the start-up clip (index 8) ends; MixerOff cancels it.
        Invoke("Mixer_Ing", lstEffectClip[(int)SoundEffect.MixerOn].length);
    }

    public void Mixer_Ing()
    {
        PlayMixer(true);
    }

    /// <summary>
    /// Cancelling first keeps a MixerOn made less than a clip ago from starting the loop after the
    /// mixer is off.
    /// </summary>
    public void MixerOff()
    {
        CancelInvoke("Mixer_Ing");
        PlayOneshotSound(SoundEffect.MixerOff);
        PlayMixer(false);
    }

    /// <summary>
    /// Does nothing while the effect list is empty.
    /// </summary>
    public void RepeatEffectOn(SoundEffect eff)
    {
        if (lstEffectClip.Length > 0)
        {
            audioEffect2.clip = lstEffectClip[(int)eff];
            audioEffect2.loop = true;
            audioEffect2.Play();
        }
    }

    public void RepeatEffectOff()
    {
        audioEffect2.Stop();
        audioEffect2.loop = false;
    }

    public void RepeatEffectOn3(SoundEffect eff)
    {
        if (lstEffectClip.Length > 0)
        {
            audioEffect3.clip = lstEffectClip[(int)eff];
            audioEffect3.loop = true;
            audioEffect3.Play();
        }
    }

    public void RepeatEffectOff3()
    {
        audioEffect3.Stop();
        audioEffect3.loop = false;
    }

    public void PlayEffect2(SoundEffect sound)
    {
        if (lstEffectClip.Length > 0)
        {
            audioEffect2.clip = lstEffectClip[(int)sound];
            audioEffect2.loop = false;
            audioEffect2.Play();
        }
    }

    public void PlayEffect3(SoundEffect sound)
    {
        if (lstEffectClip.Length > 0)
        {
            audioEffect3.clip = lstEffectClip[(int)sound];
            audioEffect3.loop = false;
            audioEffect3.Play();
        }
    }

    /// <summary>
    /// Replaces the narration list with every clip under Sound/Free; clip 0 of that list is played
    /// before each free sound.
    /// </summary>
    public void LoadFreeState()
    {
        lstAudioClip = Resources.LoadAll<AudioClip>("Sound/Free/");
    }

    public void PlayFreeSound(int index)
    {
        StartCoroutine(CoroutinePlayFreeSound(index));
    }

    /// <summary>
    /// Plays clip 0, waits for its length plus 2 seconds, then plays the chosen clip. With a
    /// 3-second clip 0, the chosen clip starts at 5 seconds.
    /// </summary>
    public IEnumerator CoroutinePlayFreeSound(int index)
    {
        audioSource.PlayOneShot(lstAudioClip[0]);
        yield return new WaitForSeconds(lstAudioClip[0].length + 2);

        audioSource.PlayOneShot(lstAudioClip[index]);
    }

    public float GetFreeLength(int index)
    {
        return lstAudioClip[index].length;
    }

    //음성, 스탭 로드
    public void LoadState(ThemaInfo themaNo, int stepNo)
    {
        Debug.Log("LoadState: thema=" + themaNo.ToString() + " stepNo=" + stepNo.ToString());

        if (audioSource.isPlaying == true)
        {
            audioSource.Stop();
        }

        // Pending auto-advance calls are cancelled so that a step scheduled under the old theme
        // cannot play a clip from the new list.
        CancelInvoke("NextPlay");
        CancelInvoke("SendState");
        this.themaNo = themaNo;
        this.currentStep = stepNo;

        // The resource path is Sound/Thema/ followed by the enum name, so folder names must match
        // ThemaInfo names.
        lstAudioClip = Resources.LoadAll<AudioClip>("Sound/Thema/" + themaNo.ToString());

        // currentStep ends at 0 here, and clients play that step; the server only records theme
        // and step.
        currentStep = 0;
        GameMgr.GetInstance().nCurThemaNo = (int)themaNo;
        GameMgr.GetInstance().nCurStepNo = currentStep;

        if (VRConfig.isServer == false)
        {
            PlaySound(currentStep);
        }
    }

    public void LoadEffect(ThemaInfo themaNo, int stepNo)
    {
        // Replaces the effect list with every clip under Sound/Effect2/, and SoundEffect values
        // index that list.
        lstEffectClip = Resources.LoadAll<AudioClip>("Sound/Effect2/");
    }

    //스탭 올림
    public void NextStep(int step)
    {
        isFail = false;
        this.currentStep = step;
        GameMgr.GetInstance().nCurStepNo = currentStep;
        CancelInvoke("NextPlay");
        CancelInvoke("SendState");

        // Theme numbers come from GameMgr. In theme 0, steps 1 and 4 both play clip 6, and in
        // theme 1, step 1 plays clip 11, while currentStep still records the requested step. For
        // example, NextStep(4) in theme 0 sets currentStep to 4 and plays clip 6.
        if (GameMgr.GetInstance().nCurThemaNo == 0) //스테이크
        {
            if (currentStep == 1 || currentStep == 4)
                PlaySound(6);
            else
                PlaySound(currentStep);
        }
        else if (GameMgr.GetInstance().nCurThemaNo == 1) //라면
        {
            if (currentStep == 1)
            {
                PlaySound(11);
            }
            else
                PlaySound(currentStep);
        }
        else
            PlaySound(currentStep);
    }

    public void NextPlay()
    {
        // On the server only the counter rises, with no audio and no check against the clip count.
        if (VRConfig.isServer == true)
        {
            currentStep++;
            return;
        }
        isFail = false;
        // Advances only while a next clip exists. With 11 clips, step 10 is the last that plays,
        // and a NextPlay there does nothing.
        if (lstAudioClip.Length > currentStep + 1)
        {
            currentStep++;
            PlaySound(currentStep);
            GameMgr.GetInstance().nCurStepNo = currentStep;
        }
    }

    public void SendState()
    {
    }

    public void CancelSendState()
    {
        CancelInvoke("SendState");
    }

    public void RepeatPlay()
    {
        PlaySound(currentStep);
    }

    /// <summary>
    /// Goes through RepeatSound, which replays without scheduling hints or auto-advance unless an
    /// explanation is active.
    /// </summary>
    public void FailRepeatPlay()
    {
        RepeatSound(currentStep);
    }

    /// <summary>
    /// Plays the explanation clip, then repeats the current step one second after that clip ends. A
    /// pending repeat is cancelled first so that only one is queued.
    /// </summary>
    public void ExplainPlay()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        CancelInvoke("FailRepeatPlay");

        Failed_Action();
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Explain]);

        Invoke("FailRepeatPlay", lstAudioSF[(int)Sound_Judge.Explain].length + 1f);
    }

    //실패
    public void Fail()
    {
        Debug.Log("Call Fail");
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        // A pending repeat is cancelled only in that game mode. Unlike FailPlay, this schedules no
        // repeat and does not set isFail.
        if (VRConfig.gamemode == GameMode.GAMEMODE_SOLO)
        {
            CancelInvoke("FailRepeatPlay");
        }
        Failed_Action();
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Failure]);
    }

    public void FailPlay()
    {
        Debug.Log("Call FailPlay");
        isFail = true;

        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        CancelInvoke("FailRepeatPlay");

        Failed_Action();
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Failure]);
        // With a 2-second failure clip, the step repeats 3 seconds after the failure.
        Invoke("FailRepeatPlay", lstAudioSF[(int)Sound_Judge.Failure].length + 1f);
    }

    //성공
    public void Success()
    {
        Invoke("Success_Interval", 2f);
    }

    /// <summary>
    /// Matches the time from SuccessPlay to the RepeatPlay it schedules: a 2-second delay, the
    /// success clip, then 2 seconds more.
    /// </summary>
    public float Get_Success_Length()
    {
        return lstAudioSF[(int)Sound_Judge.Success].length + 4f;
    }

    public void Success_Interval()
    {
        // Cancels auto-advance and repeats first so that no narration call fires over the success
        // clip.
        CancelInvoke("NextPlay");
        CancelInvoke("RepeatPlay");

        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        Success_Action();
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Success]);
        isFail = false;
    }

    public void SuccessPlay_Interval()
    {
        Success_Interval();

        // If another step exists, it becomes current and plays after the success clip plus 2
        // seconds; otherwise GameResult follows after the length of the current, last clip.
        if (lstAudioClip.Length > currentStep + 1)
        {
            currentStep++;
            GameMgr.GetInstance().nCurStepNo = currentStep;
            Invoke("RepeatPlay", lstAudioSF[(int)Sound_Judge.Success].length + 2f);
        }
        else //스토리 끝난 경우
        {
            Invoke("GameResult", lstAudioClip[currentStep].length);
        }
    }

    public void SuccessPlay()
    {
        Invoke("SuccessPlay_Interval", 2f);
    }

    //재생
    public void RepeatSound(int step)
    {
        // Outside an explanation, the clip replays with no scheduled calls. During one, ramen step
        // 4 does the same, and every other step goes through PlaySound with its full schedule.
        if (!GameMgr.GetInstance().isEventExplain)
        {
            StartTalking();

            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            audioSource.PlayOneShot(lstAudioClip[step]);
        }
        else
        {
            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Ramen && step == 4)
            {
                StartTalking();

                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }

                audioSource.PlayOneShot(lstAudioClip[step]);
            }
            else
            {
                PlaySound(step);
            }
        }
    }

    public void PlaySound(int step)
    {
        // Once the result is shown, narration is not played and nothing is scheduled.
        if (GameMgr.GetInstance().isResult)
            return;

        StartTalking();

        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        audioSource.PlayOneShot(lstAudioClip[step]);

        // Each theme splits its steps into narration and tasks. Narration steps auto-advance after
        // the clip plus DELAY_TIME; task steps show a hint after 0.5 seconds and clear
        // isEventExplain when the clip ends. For example, steak step 0 with a 5-second clip calls
        // NextPlay at 6.4 seconds. A step in neither list gets only StopTalking. Branching uses
        // themaNo, which is set in LoadState, not GameMgr's theme number.
        if (themaNo == ThemaInfo.Cook_Steak) //스테이크
        {
            if (step == 0 || step == 2 || step == 3 || step == 8)
            {
                Invoke("NextPlay", lstAudioClip[step].length + DELAY_TIME);
            }
            else if (step == 1 || step == 4 || step == 5 || step == 6 || step == 7 || step == 9 || step == 10)
            {
                Invoke("ShowHint", 0.5f);
                Invoke("OffExplain", lstAudioClip[step].length);
            }
        }
        else if (themaNo == ThemaInfo.Cook_Ramen) //라면
        {
            if (step == 0 || step == 1 || step == 2 || step == 5)
            {
                GameMgr.GetInstance().isEventExplain = true;
                Invoke("NextPlay", lstAudioClip[step].length + DELAY_TIME);
            }
            else if (step == 4)
            {
                // Cancelling first keeps only one DrawPotGauge pending when step 4 plays again.
                CancelInvoke("DrawPotGauge");
                GameMgr.GetInstance().isEventExplain = true;
                Invoke("DrawPotGauge", lstAudioClip[step].length + 1f);
                Invoke("OffExplain", lstAudioClip[step].length + 1f);
            }
            else if (step == 3 || step == 6 || step == 7 || step == 8)
            {
                Invoke("ShowHint", 0.5f);
                Invoke("OffExplain", lstAudioClip[step].length);
            }
        }
        else if (themaNo == ThemaInfo.Pre_Pineapple || themaNo == ThemaInfo.Pre_Tomato)
        {
            if (step == 0 || step == 1 || step == 4 || step == 6)
            {
                Invoke("NextPlay", lstAudioClip[step].length + DELAY_TIME);
            }
            else if (step == 2 || step == 3 || step == 5)
            {
                Invoke("ShowHint", 0.5f);
                Invoke("OffExplain", lstAudioClip[step].length);
            }
        }
        else if (themaNo == ThemaInfo.Cook_Tomato_Juice || themaNo == ThemaInfo.Cook_Pineapple_Juice)
        {
            if (step == 0 || step == 1 || step == 6)
            {
                Invoke("NextPlay", lstAudioClip[step].length + DELAY_TIME);
            }
            else if (step == 2 || step == 3 || step == 4 || step == 5)
            {
                Invoke("ShowHint", 0.5f);
                Invoke("OffExplain", lstAudioClip[step].length);
            }
        }
        else if (themaNo == ThemaInfo.Cook_Sandwich)
        {
            if (step == 0 || step == 2 || step == 10)
            {
                Invoke("NextPlay", lstAudioClip[step].length + DELAY_TIME);
            }
            else if (step == 1 || step == 3 || step == 4 || step == 5 || step == 6 || step == 7 || step == 8)
            {
                Invoke("ShowHint", 0.5f);
                Invoke("OffExplain", lstAudioClip[step].length);
            }
        }

        // The last clip of the list also schedules StudyResult 2 seconds after it ends.
        if (lstAudioClip.Length == (step + 1))
        {
            Invoke("StudyResult", lstAudioClip[step].length + 2.0f);
        }

        // StopTalking pairs with the StartTalking call above and runs when the clip ends.
        Invoke("StopTalking", lstAudioClip[step].length);
    }

    public void ShowHint()
    {
        GameMgr.GetInstance().ShowHint();
    }

    public void DrawPotGauge()
    {
        GameMgr.GetInstance().DrawPotGauge();
    }

    public void OffExplain()
    {
        GameMgr.GetInstance().isEventExplain = false;
    }

    public void StudyToFreePlay()
    {
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Result]);
    }

    /// <summary>
    /// Stopping narration and effects also cancels pending NextPlay and StudyResult calls. After
    /// the result clip starts, 2 seconds pass before GameMgr starts the study.
    /// </summary>
    public IEnumerator StudyResult_Interval()
    {
        Main_AllStopEffect();

        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Result]); //학습완료 사운드
        yield return new WaitForSeconds(2);

        GameMgr.GetInstance().StartStudy();
    }

    public void StudyResult()
    {
        Debug.Log("here studyresult");
        StartCoroutine(StudyResult_Interval());
    }

    public void GameResult()
    {
        Debug.Log("GameResult??");
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Result]);
        GameMgr.GetInstance().Result();
    }

    public void StartTalking()
    {
        GameMgr.GetInstance().StartTalking();
    }

    public void StopTalking()
    {
        GameMgr.GetInstance().StopTalking();
    }

    public void Success_Action()
    {
        GameMgr.GetInstance().Success_Action();
    }

    public void Failed_Action()
    {
        GameMgr.GetInstance().Failed_Action();
    }

    void Play_Try()
    {
        audioSource.PlayOneShot(lstAudioSF[(int)Sound_Judge.Try]);
    }

    /// <summary>
    /// Plays the success clip, then the Try clip 2 seconds later.
    /// </summary>
    public void Success_Put_Fruit()
    {
        Success_Interval();
        Invoke("Play_Try", 2f);
    }

    /// <summary>
    /// Unlike PlaySound, this ignores the result state and schedules no follow-up calls, not even
    /// StopTalking.
    /// </summary>
    public void PlaySound_Server(int step)
    {
        StartTalking();

        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        audioSource.PlayOneShot(lstAudioClip[step]);
    }
}
