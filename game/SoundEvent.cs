using UnityEngine;

/// <summary>
/// Plays an egg's sound when it starts; On false keeps a copy quiet.
/// </summary>
public class SoundEvent : MonoBehaviour
{
	public bool On = true;
	public AudioClip SOUND;

	void Start()
	{
		if (On && SOUND != null)
			LocalControl.Instance.PlaySound(SOUND);
	}
}
