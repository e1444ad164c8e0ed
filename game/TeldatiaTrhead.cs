using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the SDK's coroutines for classes that have no MonoBehaviour of their own, on a hidden
/// object that lasts across scenes.
/// </summary>
public class TeldatiaTrhead : MonoBehaviour
{
	static TeldatiaTrhead m_Instance = null;

	public static Coroutine Start(IEnumerator iRoutine)
	{
		if (m_Instance == null)
		{
			GameObject _Object = new GameObject("TeldatiaTrhead");
			DontDestroyOnLoad(_Object);
			m_Instance = _Object.AddComponent<TeldatiaTrhead>();
		}
		return (m_Instance.StartCoroutine(iRoutine));
	}
}
