using UnityEngine;

/// <summary>
/// Keeps a button at the top edge of the screen, OFFSET_Y below it; SetNeedUpdate(true) places it
/// again on the next frame.
/// </summary>
public class TopPosition : MonoBehaviour
{
	public float OFFSET_Y;
	bool bNeedUpdate;

	public void SetNeedUpdate(bool bUpdate)
	{
		bNeedUpdate = bUpdate;
	}

	void Update()
	{
		Camera cam = Camera.main;
		if (!bNeedUpdate || cam == null)
			return;
		bNeedUpdate = false;
		Vector3 top = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height, transform.position.z - cam.transform.position.z));
		transform.position = new Vector3(transform.position.x, top.y - OFFSET_Y, transform.position.z);
	}
}
