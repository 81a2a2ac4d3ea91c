/*
 * Shows the XP from destroyed buildings as a percentage of the XP span of the player's current
 * level, written once into the attached Text in green with a localized suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyedXPUpdater : MonoBehaviour {
    void Awake()
    {
        var text = GetComponent<Text>();

        // The span is the difference between the required-experience values for the current level
        // and the previous level.
        float requiredXPForLevelUp = GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel) -
                                     GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel - 1);
        var buildingRewardXP = Game.DestroyedBuildings * GameData.Instance.GetUnitRewardXp(UnitType.Building);

        var xpPercent = buildingRewardXP / requiredXPForLevelUp*100;
        text.text = string.Format("<color=#00FF24FF>{0}% {1}</color>", xpPercent.ToString("0"), XLocalization.Get("XP"));
    }
} 
