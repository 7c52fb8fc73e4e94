using System;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public static Level levelToLoad;
    public static Action OnLoad = () => { };

    // Start runs after every Awake, so GameController has set OnLoad by now.
    private void Start()
    {
        var level = levelToLoad;
        for (int i = 0; i < level.paddleCount; i++)
        {
            // Paddles turn around the core evenly spaced; paddleSize sets their width.
            var paddle = Instantiate(level.paddlePrefab, Vector3.zero, Quaternion.Euler(0, 0, 360f / level.paddleCount * i));
            paddle.transform.localScale = new Vector3(level.paddleSize, 1, 1);
            paddle.shootCooldown = level.shootCooldown;
        }

        foreach (var config in level.bumperConfigs)
        {
            for (int i = 0; i < config.count; i++)
            {
                // The root turns about the core; its body child sits distance out from it.
                var bumper = Instantiate(config.bumperPrefab, Vector3.zero, Quaternion.Euler(0, 0, config.angleOffset + 360f / config.count * i));
                bumper.transform.GetChild(0).localPosition = Vector2.up * config.distance;
                bumper.speed = config.speed;
            }
        }

        FindObjectOfType<GameController>().SetBallPrefab(level.ballPrefab);
        for (int i = 0; i < level.ballCount; i++)
        {
            Instantiate(level.ballPrefab, UnityEngine.Random.insideUnitCircle.normalized * 4.3f, Quaternion.identity);
        }

        FindObjectOfType<InvaderSpawner>().StartSpawner(level.invaderMinInterval, level.invaderMaxInterval);
        OnLoad();
    }
}
