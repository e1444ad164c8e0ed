using UnityEngine;

public class FBLockStateCheck : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Each enable hides this whole subtree unless IsFBLock is set.
	/// </summary>
	void OnEnable()
	{
		if (!LocalControl.Instance.IsFBLock)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
