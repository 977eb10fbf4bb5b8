/*
 * Pairs a skin type with the shout audio clip assigned to it in the Inspector.
 */
using UnityEngine;

public class CharacterSkin : MonoBehaviour
{
    public SkinType type;
    public AudioClip shoutSFX;

}
