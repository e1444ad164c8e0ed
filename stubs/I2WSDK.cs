// A plain stand-in for the I2W SDK (an outside install-tracking service): it logs each open.
using UnityEngine;

public class I2WSDK
{
	public static readonly I2WSDK Instance = new I2WSDK();
	public void TrackOpen() { Debug.Log("I2WSDK TrackOpen"); }
}
