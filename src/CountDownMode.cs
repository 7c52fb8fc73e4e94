/*
 * Runs a survival countdown. After an intro animation and two clips it drains a 40-second timer,
 * filling the image as time passes. When the timer runs out it reports success to the
 * GameController, unless a failure event has already stopped the count.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CountDownMode : MonoBehaviour
{
    GameController gameController;
    Image fillImage;
    private float timeLeft;
    private float duration;
    private bool isCounting;
    public List<AudioClip> clips;
    AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();

        this.fillImage = GetComponentInChildren<Image>();
        SetTimer(40); // seconds

        GameController.OnFail += Fail;
    }

    private void OnDestroy()
    {
        GameController.OnFail -= Fail;
    }

    public void SetTimer(float duration)
    {
        this.duration = duration;
        this.timeLeft = duration;
    }

    private IEnumerator Start()
    {
        fillImage.fillAmount = 1;
        fillImage.DOFillAmount(0, 1).SetDelay(1).SetEase(Ease.InOutQuad);
        
        // clips needs two entries: the first plays at once, and the second plays after three
        // seconds, when counting begins.
        source.clip = clips[0];
        source.Play();
        yield return new WaitForSeconds(3);
        source.clip = clips[1];
        source.Play();

        isCounting = true;
    }

    private void Update()
    {
        if (isCounting)
        {
            timeLeft = timeLeft - Time.deltaTime;
            // The fill grows from 0 to 1; with 40 seconds in total and 10 left it reads 0.75.
            fillImage.fillAmount = 1 - (timeLeft / duration);
            if (timeLeft <= 0)
            {
                Debug.Log("zERO");
                isCounting = false;
                FindObjectOfType<GameController>().SuccessGame();
                transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void Fail()
    {
        isCounting = false;
    }
}
