using UnityEngine;

/// <summary>
/// A full-screen panel: In fades it up until it covers the screen, Out fades it away and then
/// hides it. FADE_TIME is the length of a fade.
/// </summary>
public class FadeInOutPanel : MonoBehaviour
{
	public enum FadeState
	{
		In,
		Out,
	}

	public float FADE_TIME = 0.5f;

	FadeState enumState = FadeState.Out;
	float fTimer;

	public FadeState SET_FADE_STATE
	{
		get { return enumState; }
		set
		{
			enumState = value;
			fTimer = 0;
			gameObject.SetActiveRecursively(true);
		}
	}

	void Update()
	{
		fTimer += Time.deltaTime;
		float t = (FADE_TIME > 0) ? Mathf.Clamp01(fTimer / FADE_TIME) : 1;
		Color c = renderer.material.color;
		renderer.material.color = new Color(c.r, c.g, c.b, (enumState == FadeState.In) ? t : 1 - t);
		if (enumState == FadeState.Out && t >= 1)
			gameObject.SetActiveRecursively(false);
	}
}
