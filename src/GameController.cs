/*
 * Runs one level of a paddle-and-ball game: it turns bumper hits and invader kills into score,
 * core hits into lost health, and ends the round as a success or a failure. Awake hooks the core
 * and ball-destroy events and registers OnLoad with LevelLoader, which later gathers the paddles
 * and bumpers; until OnLoad runs, HandleInput steers no paddles. Each frame, arrow keys write into
 * the same pressed-state array the on-screen buttons use, and HandleInput reduces it to one
 * direction for every paddle and the drag sound. Both endings shut down play objects, set
 * isGameOver so no new ball spawns, and reload scene 0 after six seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Both start as empty lambdas, so Invoke has a target even when nothing has subscribed.
    /// </summary>
    public static Action OnFail = () => { };
    public static Action OnSuccess = () => { };

    public TextMeshProUGUI centerText;
    public TextMeshProUGUI pointText;
    public int points = 0;

    private Core core;
    private LifeBar lifeBar;
    private Ball ballPrefab;

    private List<Paddle> paddles = new List<Paddle>();
    private List<Bumper> bumpers = new List<Bumper>();

    /// <summary>
    /// Index 0 tracks Left (dir 1) and index 1 tracks Right (any other dir, in practice -1).
    /// </summary>
    public bool[] isPressingArrow = new bool[2] { false, false };

    public int hp = 3;
    public ParticleSystem successParticle;
    public ParticleSystem failParticle;
    private bool isGameOver;

    [Header("Audio")]
    [SerializeField] private AudioClip coreExplosionClip;
    [SerializeField] private AudioClip gameoverClip;
    [SerializeField] private AudioSource dragSource;

    private void Awake()
    {
        core = FindObjectOfType<Core>();
        // Plain assignment replaces any handler already set on core.OnHit, and LevelLoader.OnLoad
        // below is replaced the same way.
        core.OnHit = OnHitCore;

        LevelLoader.OnLoad = OnLoad;

        lifeBar = FindObjectOfType<LifeBar>();
        lifeBar.UpdateLifeBar(hp);
        // Each destroyed ball queues a replacement; OnDestroy removes this handler.
        Ball.OnBallDestroy += SpawnBall;
    }

    private void OnDestroy()
    {
        Ball.OnBallDestroy -= SpawnBall;
    }

    private void OnLoad()
    {
        paddles = FindObjectsOfType<Paddle>().ToList();
        bumpers = FindObjectsOfType<Bumper>().ToList();
        // The handlers added here are removed in OnDisable, which uses the list as last gathered.
        bumpers.ForEach(b => b.OnHit += OnHitBumper);
        Invader.OnInvaderKill += OnInvaderKill;
    }

    private void OnDisable()
    {
        bumpers.ForEach(b => b.OnHit -= OnHitBumper);
        Invader.OnInvaderKill -= OnInvaderKill;
    }

    private void OnInvaderKill()
    {
        AddScore(10);
    }

    private void OnHitBumper()
    {
        AddScore(1);
    }

    private void AddScore(int addPoints)
    {
        points += addPoints;
        pointText.text = "SCORE: " + points;
    }

    private void OnHitCore()
    {
        // With hp 3, the first two hits leave 2 and then 1 with a light shake, and the third
        // reaches 0, failing the game with a stronger shake.
        hp--;
        lifeBar.UpdateLifeBar(hp);
        if (hp <= 0)
        {
            FailGame();
            SfxPlayer.PlayClip(coreExplosionClip);
            this.DelayedAction(1f, () => core.gameObject.SetActive(false));
            CameraController.Shake(0.15f, 0.2f);
        }
        else
        {
            CameraController.Shake(0.15f, 0.1f);
        }
    }

    public void SpawnBall()
    {
        this.DelayedAction(2f, () =>
        {
            // The check runs when the two-second delay ends, so a ball lost just before the game
            // ends is not replaced.
            if (!isGameOver)
            {
                // Spawns at a random angle on a circle of radius 4.3 around the world origin.
                Instantiate(ballPrefab, UnityEngine.Random.insideUnitCircle.normalized * 4.3f, Quaternion.identity);
            }
        });
    }

    internal void SetBallPrefab(Ball ballPrefab)
    {
        this.ballPrefab = ballPrefab;
    }

    public void SuccessGame()
    {
        OnSuccess.Invoke();
        Debug.Log("SuccessGame");
        centerText.text = "LEVEL\nCOMPLETE\n\n\n\n";
        successParticle.Play();
        this.DelayedAction(6f, () => LoadingScreen.ShowLoading(() => SceneManager.LoadScene(0)));
        // Bumpers and invaders get Die here, while FailGame deactivates them directly.
        FindObjectsOfType<Ball>().ToList().ForEach(ball => ball.gameObject.SetActive(false));
        FindObjectsOfType<Bumper>().ToList().ForEach(bumper => bumper.Die());
        FindObjectsOfType<Invader>().ToList().ForEach(invader => invader.Die());
        FindObjectsOfType<Paddle>().ToList().ForEach(paddle => paddle.gameObject.SetActive(false));
        isGameOver = true;
    }

    public void FailGame()
    {
        OnFail.Invoke();
        centerText.text = "GAME\nOVER";
        this.DelayedAction(0.5f, () => SfxPlayer.PlayClip(gameoverClip));
        failParticle.Play();
        this.DelayedAction(6f, () => LoadingScreen.ShowLoading(() => SceneManager.LoadScene(0)));
        core.gameObject.SetActive(false);
        FindObjectsOfType<Ball>().ToList().ForEach(ball => ball.gameObject.SetActive(false));
        FindObjectsOfType<Bumper>().ToList().ForEach(bumper => bumper.gameObject.SetActive(false));
        FindObjectsOfType<Paddle>().ToList().ForEach(paddle => paddle.gameObject.SetActive(false));
        FindObjectsOfType<Invader>().ToList().ForEach(invader => invader.gameObject.SetActive(false));
        isGameOver = true;
    }

    public void OnClickArrowDown(int dir)
    {
        isPressingArrow[dir == 1 ? 0 : 1] = true;
        // The cast holds because the enum values 1 and -1 match the dir values the buttons and
        // keys pass.
        lastDirectionPressed = (ControllerDirection)dir;
    }

    public void OnClickArrowUp(int dir)
    {
        isPressingArrow[dir == 1 ? 0 : 1] = false;
    }

    private void Update()
    {
        // Debug keyboard
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnClickArrowDown(1);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnClickArrowDown(-1);
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            OnClickArrowUp(1);
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            OnClickArrowUp(-1);
        }

        HandleInput();
    }


    private ControllerDirection lastDirectionPressed;

    public void HandleInput()
    {
        // Every branch below overwrites this first value.
        ControllerDirection dir = isPressingArrow[0] ? ControllerDirection.Left : ControllerDirection.Right;

        if (isPressingArrow.All(b => !b))
        {
            dir = ControllerDirection.None;
        }
        else if (isPressingArrow.All(b => b))
        {
            // With both arrows held, the most recent press wins: hold Left, then press Right, and
            // the paddles move Right.
            dir = lastDirectionPressed;
        }
        else
        {
            dir = isPressingArrow[0] ? ControllerDirection.Left : ControllerDirection.Right;
        }

        paddles.ForEach(p => p.SetDirection(dir));

        // audio
        if (dir != ControllerDirection.None)
        {
            // Left plays at pitch 1 and Right at 0.7, so the two directions sound different.
            dragSource.pitch = dir == ControllerDirection.Left ? 1f : 0.7f;
            if (!dragSource.isPlaying)
            {
                dragSource.Play();
            }
        }
        else
        {
            dragSource.Stop();
        }
    }

    public void OnClickBack()
    {
        LoadingScreen.ShowLoading(() => SceneManager.LoadScene(0));
    }
}

/// <summary>
/// Values match the int dir passed to OnClickArrowDown and OnClickArrowUp, with 0 for no movement.
/// </summary>
public enum ControllerDirection
{
    None = 0,
    Right = -1,
    Left = 1
}
