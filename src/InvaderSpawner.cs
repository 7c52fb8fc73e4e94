/*
 * Spawns invaders on a timer, from the StartSpawner call until the first fail or success event. It
 * waits two seconds before the first invader, then a random delay between min and max seconds
 * before each of the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvaderSpawner : MonoBehaviour
{
    [SerializeField] private Invader invaderPrefab;
    float min;
    float max;
    float lastSpawnTime;

    private void Awake()
    {
        GameController.OnFail += StopSpawner;
        GameController.OnSuccess += StopSpawner;
    }

    private void OnDestroy()
    {
        GameController.OnFail -= StopSpawner;
        GameController.OnSuccess -= StopSpawner;
    }

    private void StopSpawner()
    {
        isSpawning = false;
        // Works because StartSpawner launches the coroutine by name; clearing isSpawning also ends
        // the loop at its next check.
        StopCoroutine("SpawnLoop");
    }

    public void StartSpawner(float min, float max)
    {
        this.min = min;
        this.max = max;
        isSpawning = true;
        StartCoroutine("SpawnLoop");
    }

    bool isSpawning;

    private IEnumerator SpawnLoop()
    {
        yield return new WaitForSeconds(2);
        while (isSpawning)
        {
            var instance = Instantiate(invaderPrefab, Vector3.right * 8, Quaternion.identity);
            instance.Spawn();
            yield return new WaitForSeconds(UnityEngine.Random.Range(min, max));
        }
    }
}
