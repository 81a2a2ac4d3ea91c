// Stand-in for the ad service plugin: the rewarded video placement ids.
namespace PrilaVo.AdvertisingManager
{
    public static class UnityPlacementIDs
    {
        public const string fastTravel = "fastTravel";
        public const string hpRecoveryCity = "hpRecoveryCity";
        public const string hpRecoveryNest = "hpRecoveryNest";
        public const string moreEnergy = "moreEnergy";
        public const string rewardedVideo = "rewardedVideo";
    }
}
