// Stand-in for the rewarded-video ad service: it shows no ad and only logs that one was asked for.
using UnityEngine;

public class VideoAds : MonoBehaviour
{
    public static VideoAds instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowRewardBasedVideo()
    {
        Debug.Log("VideoAds (stand-in): rewarded video asked for, none shown");
    }
}
