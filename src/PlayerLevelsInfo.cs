/*
 * A serializable set of integer level and gold parameters; only the A, B and Pow fields have
 * nonzero defaults.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevelsInfo
{
    public int levelAMod = 100;
    public int levelBMod = 500;
    public int levelPow = 2;
    public int levelCMod;
    public int levelZMod;

    public int goldAMod = 10;
    public int goldBMod = 50;
    public int goldPow = 2;
    public int goldCMod;
    public int goldZMod;

    public int levelExpA;
}
