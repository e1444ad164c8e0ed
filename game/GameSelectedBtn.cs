/*
 * Drives a menu button for one game type: on start and whenever LocalControl raises
 * UpdateLockState it sets the BTN_MenuFire toggle to Normal or Disable by lock state. On click it
 * opens the lock dialog, or starts the game and tells MenuControl.
 */
using UnityEngine;

public class GameSelectedBtn : MonoBehaviour
{
	public LockState enumLockState;
	public GameType enumGameType;
	
	MenuControl menuControl;

	// Use this for initialization
	void Awake()
	{
		menuControl = GameObject.Find("MenuController").GetComponent("MenuControl") as MenuControl;
	}

	void Start()
	{
		RefreshState();
		// Subscribed after the first refresh and removed in OnDestroy, so the singleton never
		// calls into a destroyed button.
		LocalControl.Instance.UpdateLockState += RefreshState;
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnDestroy()
	{
		LocalControl.Instance.UpdateLockState -= RefreshState;
	}

	public void RefreshState()
	{
		if (!gameObject.activeInHierarchy)
			return;

		// The button must sit two levels below the menu object that holds BTN_MenuFire.
		GameObject goTepMenu = gameObject.transform.parent.parent.gameObject;
		Transform ts = goTepMenu.transform.FindChild("BTN_MenuFire");
		if (ts != null)
		{
			if (!LocalControl.Instance.IsLocked(this.enumGameType))
			{
				ts.gameObject.GetComponent<UIStateToggleBtn>().SetToggleState("Normal");
			}else{
				ts.gameObject.GetComponent<UIStateToggleBtn>().SetToggleState("Disable");
			}
		}
	}
	
	void TryOnClick()
	{
		RefreshState();
		
		if (LocalControl.Instance.IsLocked(this.enumGameType))
		{
			LocalControl.Instance.cmbSetting.ShowLockDialog(enumGameType);
			return;
		}
		
		if (this.enumGameType != GameType.None)
		{
			LocalControl.Instance.PlayGameScene(this.enumGameType, this.enumLockState);
			if (menuControl != null)
			{
				menuControl.GotoSelected(this.enumGameType, this.enumLockState);
			}else
				Debug.Log("MenuControl not found.");
		}
	}
}
