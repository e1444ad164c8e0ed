using UnityEngine;

/// <summary>
/// The survival result's radar map: PlayScale grows its two axes, over SCALE_TIME, to the count
/// and speed levels (0 to 10) of LocalControl.GetSurvivalLevel.
/// </summary>
public class RadarScript : MonoBehaviour
{
	public GameObject COUNT_AXIS;
	public GameObject SPEED_AXIS;
	public float SCALE_TIME = 1f;

	int iCount;
	int iSpeed;
	float fTimer = -1;

	public void PlayScale()
	{
		LocalControl.Instance.GetSurvivalLevel(out iCount, out iSpeed);
		fTimer = 0;
	}

	void Update()
	{
		if (fTimer < 0)
			return;
		fTimer += Time.deltaTime;
		float t = Mathf.Clamp01(fTimer / SCALE_TIME);
		COUNT_AXIS.transform.localScale = new Vector3(1, t * iCount / 10f, 1);
		SPEED_AXIS.transform.localScale = new Vector3(1, t * iSpeed / 10f, 1);
		if (t >= 1)
			fTimer = -1;
	}
}
