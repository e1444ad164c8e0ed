using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Declares two native iOS entry points; GoToItunes itself only logs a message.
/// </summary>
public class ItunesLink  
{
	[DllImport("__Internal")] 
	static extern private void _BuyFullVersion();
	
	[DllImport("__Internal")] 
	static extern private void _BuyFullVersionHD ();
	
	public static void GoToItunes()
	{
		Debug.Log("buy");
	}
}
