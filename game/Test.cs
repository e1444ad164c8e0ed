/*
 * Starts the banner system, waits until its update ends, then opens the banner and a 150 by 150
 * joystick banner; Escape quits.
 */
using UnityEngine;
using System.Collections;


public class Test : MonoBehaviour
{
	private const int c_const = 1;

	public string _Name;

	IEnumerator Start()
	{
		LPSManager.CreateInstance("99", "com.teldatia.lpstest");

		while (LPSManager.Instance.IsUpdating())
		{
			yield return null;
		}
		
		LPSManager.Instance.OpenLPS();
		LPSManager.Instance.OpenJoyStick(new Vector2(150, 150));

		_Name = LPSDataManager.Instance.userAgent;
	}


	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	void OnGUI()
	{

	}
}
