/*
 * A serializable data holder with a level id and an XPToNextLevel amount.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevel
{
    public int levelID;
    public int XPToNextLevel;
}
