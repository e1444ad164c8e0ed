using UnityEngine;
using System;

/// <summary>
/// The survival item buttons: the easy item hides one wrong answer, the one-step item all of them.
/// </summary>
public class CMBItemController : MonoBehaviour
{
	public event Action OnEasyItem;
	public event Action OnOneStepItem;

	void OnEasyItemClick()
	{
		if (OnEasyItem != null)
			OnEasyItem();
	}

	void OnOneStepItemClick()
	{
		if (OnOneStepItem != null)
			OnOneStepItem();
	}
}
