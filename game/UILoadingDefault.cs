using UnityEngine;

/// <summary>
/// The loading screen kept across scenes (LocalControl.LoadingObject). Once the loaded scene sets
/// LocalControl.IsLoaded, and the screen has shown for MIN_TIME, it calls LocalControl's
/// LoadingCallback; the callback hides it.
/// </summary>
public class UILoadingDefault : MonoBehaviour
{
	public GameObject UI_Text;
	public float MIN_TIME = 1f;

	float fTimer;
	bool bLoading;

	public void SetText(string loadString)
	{
		UI_Text.GetComponent<TextMesh>().text = loadString;
	}

	public void StartLoading()
	{
		fTimer = 0;
		bLoading = true;
	}

	void Update()
	{
		fTimer += Time.deltaTime;
		if (bLoading && fTimer >= MIN_TIME && LocalControl.Instance.IsLoaded)
		{
			bLoading = false;
			LocalControl.Instance.IsLoaded = false;
			if (LocalControl.Instance.LoadingCallback != null)
				LocalControl.Instance.LoadingCallback();
		}
	}
}
