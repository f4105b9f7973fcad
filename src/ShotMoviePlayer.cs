/*
 * Plays a fixed movie full screen with hidden controls when started, then turns on ui after 0.1
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotMoviePlayer : MonoBehaviour {
    public GameObject ui;

    public IEnumerator Start()
    {
        Handheld.PlayFullScreenMovie("log_1_1.mov", Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
        yield return new WaitForSeconds(0.1f);
        ui.SetActive(true);
    }
}
