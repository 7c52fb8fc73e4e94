/*
 * Fades whichever of a sprite, a UI image and a canvas group are assigned from one alpha to
 * another with DOTween. The fade runs after an optional delay and restarts each time the object is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Fader : MonoBehaviour
{
    public SpriteRenderer sprite;
    public Image image;
    public CanvasGroup canvasGroup;

    [Space(10)]
    public float from;
    public float to;
    public float duration;
    public float delay;

    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(FadeRoutine());
    }

    IEnumerator FadeRoutine()
    {
        yield return new WaitForSeconds(delay);
        if (sprite != null)
        {
            // A zero-duration tween snaps alpha to from before the timed fade to to begins.
            sprite.DOFade(from, 0f);
            sprite.DOFade(to, duration);
        }
        if (image != null)
        {
            image.DOFade(from, 0f);
            image.DOFade(to, duration);
        }
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(from, 0f);
            canvasGroup.DOFade(to, duration);
        }
    }
}
