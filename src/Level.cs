/*
 * Holds level settings edited in the inspector: paddles, bumper groups, balls, the invader spawn
 * interval bounds and the shooting cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Level
{
    [Header("PAddle")]
    public Paddle paddlePrefab;
    public int paddleCount;
    public float paddleSize;
    [Header("Bumpers"), Space(10)]
    public List<BumperConfig> bumperConfigs;
    [Header("Ball"), Space(10)]
    public Ball ballPrefab;
    public int ballCount;
    [Header("Invaders"), Space(10)]
    public float invaderMinInterval;
    public float invaderMaxInterval;

    [Header("Bullets"), Space(10)]
    public float shootCooldown;
}

/// <summary>
/// Each entry is one bumper group that uses a single prefab, listed in bumperConfigs.
/// </summary>
[System.Serializable]
public class BumperConfig
{
    public Bumper bumperPrefab;
    public int count;
    public float speed;
    public float angleOffset;
    public float distance;
}
