/*
 * Shows the XP from sources other than buildings, as a percentage of the current level's XP span,
 * in green localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class KilledXPUpdater : MonoBehaviour {
    void Awake()
    {
        var text = GetComponent<Text>();

        float requiredXPForLevelUp=GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel)-
                                   GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel - 1);
        var buildingRewardXP = Game.DestroyedBuildings* GameData.Instance.GetUnitRewardXp(UnitType.Building);
        // Example: 300 stored XP minus 100 XP from buildings leaves 200.
        var unitRewardXp = Game.StoredXp - buildingRewardXP;

        var xpPercent=unitRewardXp/ requiredXPForLevelUp*100;
        text.text = string.Format("<color=#00FF24FF>{0}% {1}</color>", xpPercent.ToString("0"), XLocalization.Get("XP"));
    }
}
