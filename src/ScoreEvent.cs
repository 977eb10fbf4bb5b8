/*
 * Serializable pairing of a score event type with its description and score award.
 */
using UnityEngine;

[System.Serializable]
public class ScoreEvent
{
    public ScoreEventType type;

    public string description;

    public int scoreAward;
}
