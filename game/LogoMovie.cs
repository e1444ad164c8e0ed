/*
 * Plays a movie file on a black background with hidden controls, then loads the LPSLoading scene
 * asynchronously.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LogoMovie : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start()
	{
		iPhoneUtils.PlayMovie("480x800xSound.3gp", Color.black, iPhoneMovieControlMode.Hidden);
	
		AsyncOperation async = Application.LoadLevelAsync("LPSLoading");
		yield return async;
	}
}
