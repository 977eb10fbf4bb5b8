/*
 * Enumerates character skins and board skins. Default is zero in both, so an unset field equals
 * Default.
 */
using UnityEngine;

public enum SkinType {
    Default = 0,
    Trump,
    AthleteFrom80,
    BasketballPlayer,
    Cowboy,
    Criminal,
    Farmer,
    Granny,
    Hipster,
    Jew,
    Man,
    Ninja,
    PUBGType,
    Rapper,
    Showman,
    Warrior,
    Woman,
    Wonk,
    Zombie,
    ScareCrow
}

public enum BoardSkinType {
    Default = 0,
    Bough,
    Gyroscooter,
    Pixel,
    Tetris,
    Door
}
