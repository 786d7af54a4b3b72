/*
 * Drives a talking character's Animator. While talking, every 3 s it alternates between motion 0
 * and a random motion from 1 to 3, and StartAction sets a good or fail flag for one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Woman : MonoBehaviour
{
    private bool isTalking;
    private float animTime;

    private int talkMotion;

    void Start()
    {
        isTalking = false;
        animTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTalking == true)
        {
            animTime += Time.deltaTime;
            // The check is strictly greater, so each switch happens on the first frame after 3 s
            // have built up.
            if (animTime > 3)
            {
                if (talkMotion == 0)
                {
                    // Range(0, 100) gives 0 to 99, so the result is 1 to 3; for example, 47 % 3 =
                    // 2 gives motion 3.
                    talkMotion = Random.Range(0, 100) % 3 + 1;
                }
                else
                {
                    talkMotion = 0;
                }
                GetComponent<Animator>().SetInteger("talkMotion", talkMotion);
                animTime = 0;
            }
        }
    }

    private IEnumerator TestAnimation()
    {
        yield return new WaitForSeconds(3f);

        StartTalking();

        // The wait is 17 s, so talking stops 20 s after the coroutine began.
        yield return new WaitForSeconds(20 - 3);

        StopTalking();
    }

    public void StartTalking()
    {
        isTalking = true;
        animTime = 0;
        // The reset makes the first random motion start 3 s after this call.
        talkMotion = 0;

        GetComponent<Animator>().SetBool("isTalk", true);
    }

    public void StopTalking()
    {
        isTalking = false;

        GetComponent<Animator>().SetInteger("talkMotion", 0);

        GetComponent<Animator>().SetBool("isTalk", false);
    }

    public void StartAction(int type)
    {
        StartCoroutine(doAction(type));
    }

    private IEnumerator doAction(int type)
    {
        // Type 1 sets isGood; any other value sets isFail.
        if (type == 1)
        {
            GetComponent<Animator>().SetBool("isGood", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isFail", true);
        }

        // Waits one frame so the Animator sees the flag set before it is cleared.
        yield return null;

        if (type == 1)
        {
            GetComponent<Animator>().SetBool("isGood", false);
        }
        else
        {
            GetComponent<Animator>().SetBool("isFail", false);
        }
    }
}
