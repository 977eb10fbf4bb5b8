/*
 * Spawns a fixed pool of maxCount birds at Start and, while working, launches one idle bird after
 * each random delay. StartWork restarts the generator coroutine, StopWork halts it, and
 * AllBirdFlyToBorder also stops it and sends every busy bird off screen. Birds are reused, so no
 * more than maxCount are ever in the air.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdController : MonoBehaviour
{
    public static BirdController instance;

    [SerializeField]
    private GameObject birdPref;

    [SerializeField]
    private int maxCount = 2;

    [Space(10)]
    [SerializeField]
    private float minPeriod = 1;
    [SerializeField]
    public float maxPeriod = 5;

    private List<Bird> birds = new List<Bird>();

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Start()
    {
        GenerateBirds();
    }

    private void GenerateBirds()
    {
        for (int i = 0; i < maxCount; i++)
        {
            birds.Add(Instantiate(birdPref, transform).GetComponent<Bird>());
        }
    }

    // Interface

    public void StartWork()
    {
        // Stopping first means a repeated StartWork never leaves two generators running.
        StopWork();
        StartCoroutine("BirdGenerator_Proc");
    }

    public void StopWork()
    {
        StopCoroutine("BirdGenerator_Proc");
    }

    // Procs

    private IEnumerator BirdGenerator_Proc()
    {
        while (true)
        {
            float time = UnityEngine.Random.Range(minPeriod, maxPeriod);
            yield return new WaitForSeconds(time);

            // Launches only the first available bird; if every bird is busy, this tick does
            // nothing.
            foreach (var bird in birds)
            {
                if (bird.IsAvailable)
                {
                    bird.Fly();
                    break;
                }
            }
        }
    }

    public void AllBirdFlyToBorder()
    {
        StopWork();

        foreach (var bird in birds)
        {
            if (!bird.IsAvailable)
            {
                // Cancels the bird's current movement, including a seat wait, before the exit
                // flight. FlyToBorder(true) uses normal speed and starts only for an active bird.
                bird.StopAllCoroutines();
                bird.FlyToBorder(true);
            }
        }
    }
}
