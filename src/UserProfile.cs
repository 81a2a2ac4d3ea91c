/*
 * Holds a static flag, read and set through a property, for a shown rewarded video.
 */
using UnityEngine;
using Soomla.Store;

public class UserProfile : MonoBehaviour
{
    private static bool rewardedVideoShowed = false;

    public static bool RewardedVideoShowed
    {
        get { return rewardedVideoShowed;}
        set { rewardedVideoShowed = value;}
    }

}
