/*
 * When this scene starts, reports an open event through I2WSDK, then loads the LogoMovie scene.
 */
using UnityEngine;

public class IntoWowScript : MonoBehaviour {
	void Start () {
		Debug.Log ("I2WSDK IntoWowScript Start");
		I2WSDK.Instance.TrackOpen();
		Application.LoadLevel ("LogoMovie");
	}
	
	void Update () {
	}
}
