/*
 * On click, passes its Level to LevelLoader through a static field and loads scene 1 once the
 * loading screen covers the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
    public Level level;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        LevelLoader.levelToLoad = level;
        LoadingScreen.ShowLoading(() => SceneManager.LoadScene(1));
    }
}
