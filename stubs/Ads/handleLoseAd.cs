/*
 * Plain stand-in for the ad service: the game calls it when a run is lost, and it only logs that
 * an ad would show there. No ad network is contacted.
 */
using UnityEngine;

public static class handleLoseAd
{
    public static void Lose()
    {
        Debug.Log("Ad stand-in: an ad would show now");
    }
}
