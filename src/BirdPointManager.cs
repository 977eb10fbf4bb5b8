/*
 * Hands out seat points so two birds never hold the same one. GetFreePoint removes a random entry
 * from freePoints, and SetFreePoint puts it back after looking it up by transform in points. While
 * any point is taken, restarting is disabled through GameManager; it is enabled again once every
 * point is free. Reset refills the free list from points and runs at Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdPointManager : MonoBehaviour
{
    public static BirdPointManager instance;

    public BirdPoint[] points;
    public List<BirdPoint> freePoints = new List<BirdPoint>();

    private void Awake()
    {
        CreateSingleton();
    }

    public void CreateSingleton()
    {
        instance = this;
    }

    private void Start()
    {
        Reset();
    }

    public Transform GetFreePoint()
    {
        if (freePoints.Count == 0)
        {
            return null;
        }

        // Any claimed point blocks restart until all points are returned.
        GameManager.SetAvailableRestart(false);

        int randomIndex = Random.Range(0, freePoints.Count);
        Transform _point = freePoints[randomIndex].point;

        freePoints.Remove(freePoints[randomIndex]);

        return _point;
    }

    public float GetBirdInfluence(Transform _point)
    {
        return Find(_point).influence;
    }

    public int GetPointClockwise(Transform _point)
    {
        return Find(_point).clockwise;
    }

    public void SetFreePoint(Transform _point)
    {
        freePoints.Add(Find(_point));

        // With 4 points, for example, the fourth return brings the count to 4 and enables restart
        // again.
        if (freePoints.Count == points.Length)
            GameManager.SetAvailableRestart(true);
    }

    /// <summary>
    /// Linear search by transform. When the transform is absent it logs an error and returns null,
    /// which makes GetBirdInfluence and GetPointClockwise throw.
    /// </summary>
    private BirdPoint Find(Transform _point)
    {
        foreach (var point in points)
        {
            if (point.point == _point)
            {
                return point;
            }
        }
        Debug.LogError("Точка в списке не найдена.");
        return null;
    }

    /// <summary>
    /// Replaces the point transforms in order and keeps influence and clockwise. freePoints holds
    /// the same BirdPoint objects, so it sees the new transforms too. A length mismatch changes
    /// nothing.
    /// </summary>
    public void SetPoints(Transform[] _points)
    {
        if(_points.Length != points.Length)
        {
            Debug.LogError("Length is different.");
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            points[i].point = _points[i];
        }
    }

    public void Reset()
    {
        freePoints.Clear();
        foreach (var point in points)
        {
            freePoints.Add(point);
        }
    }
}
