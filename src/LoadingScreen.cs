/*
 * Shows a transition overlay. ShowLoading grows an image over the view and calls back once it is
 * covered, and after each scene load OnSceneLoad shrinks it away. A single instance is made from a
 * Resources prefab on first use and kept across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen instance;

    public Image image;
    public TextMeshProUGUI text;

    private void OnSceneLoad(Scene arg0, LoadSceneMode arg1)
    {
        instance.image.rectTransform.sizeDelta = Vector2.one * 2600;
        instance.image.DOFade(1, 0f);
        instance.text.DOFade(0, .2f);
        instance.image.rectTransform.DOSizeDelta(Vector2.zero, .3f).SetEase(Ease.OutBack);
    }

    public static void ShowLoading(Action OnEndShow)
    {
        if(instance == null)
        {
            instance = Instantiate(Resources.Load<LoadingScreen>("LoadingScreen"));
            // Subscribed only when the instance is created, so every later scene load shrinks the
            // overlay.
            SceneManager.sceneLoaded += instance.OnSceneLoad;
            DontDestroyOnLoad(instance.gameObject);

        }

        instance.image.rectTransform.sizeDelta = Vector2.zero;
        instance.image.DOFade(1, 1f);
        instance.text.DOFade(1, .2f).SetDelay(.1f);
        // The callback fires only after the 0.3 s grow ends, so the scene change starts with the
        // view covered.
        instance.image.rectTransform.DOSizeDelta(Vector2.one * 2600, .3f)
            .SetEase(Ease.OutBack).OnComplete(() => OnEndShow());
    }

    private static void Init()
    {
        Instantiate(Resources.Load<LoadingScreen>("LoadingScreen"));
    }
}
