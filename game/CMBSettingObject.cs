/*
 * Keeps a single settings object alive across scenes, which decides whether a game is locked,
 * counts the survival items and runs the paid offers. An offer stores its text key, product and
 * result callback, then shows DIALOG. The buy button hides the dialog and hands the stored
 * callback to BillingService.Purchase, while the cancel button hides it and calls the callback
 * with false. The survival callbacks for the one-step and time items are cleared before each call,
 * so a subscriber hears only one result.
 */
using UnityEngine;
using System;

/// <summary>
/// The lock progression, the survival items and the paid offers; it lives across scenes and
/// registers itself as LocalControl.cmbSetting. A game of LOCK_ORDER is locked until the game
/// before it has a training record of GetLockRecord, unless that step was bought or the full
/// version was. Every offer is a purchase through the billing service, shown on DIALOG.
/// </summary>
public class CMBSettingObject : MonoBehaviour
{
	public bool IS_ONE_STEP_LOCK = true;
	public bool IS_PAY_CITY_SHOW;
	public GameType[] LOCK_ORDER = new GameType[]
	{
		GameType.Arith, GameType.Mora, GameType.Color, GameType.Rainbow,
		GameType.Memory, GameType.ESP, GameType.Cube3D, GameType.Space, GameType.Survival,
	};
	public int LOCK_RECORD = 60;
	public int START_ITEM_COUNT = 3;
	public float BUY_ADD_TIME = 1;
	public float BUY_ADD_TRAN_TIME = 10;
	public GameObject DIALOG;
	public TextMesh DIALOG_TEXT;

	public float ADD_TIME;
	public float ADD_TRAN_TIME;

	public event Action OnBillingInGame;
	public event Action<bool> OnBillOneStepItemInSurvival;
	public event Action<bool> OnBillTimeItemInSurvival;

	bool bEasyUsed;
	bool bOneStepUsed;
	string strDialogKey;
	string strProduct;
	Action<bool> BillResult;

	void Awake()
	{
		// A copy built when the title scene loads again destroys itself, so the first copy stays
		// as cmbSetting.
		if (LocalControl.Instance.cmbSetting != null)
		{
			Destroy(gameObject);
			return;
		}
		LocalControl.Instance.cmbSetting = this;
		DontDestroyOnLoad(gameObject);
		// Without a bought time item, ADD_TIME and ADD_TRAN_TIME keep their default of 0.
		if (LocalControl.Instance.LoadIntData("TimeItem") == 1)
		{
			ADD_TIME = BUY_ADD_TIME;
			ADD_TRAN_TIME = BUY_ADD_TRAN_TIME;
		}
		DIALOG.SetActiveRecursively(false);
	}

	#region Lock
	public GameType GetNextType(GameType gt)
	{
		int i = Array.IndexOf(LOCK_ORDER, gt);
		// Space gives Survival, while Survival, as the last entry, and any type not in the list
		// give None.
		return (i < 0 || i + 1 >= LOCK_ORDER.Length) ? GameType.None : LOCK_ORDER[i + 1];
	}

	public int GetLockRecord(GameType gt)
	{
		return LOCK_RECORD;
	}

	public bool GetLockState(GameType gt)
	{
		int i = Array.IndexOf(LOCK_ORDER, gt);
		// The first game (index 0) and unlisted types (-1) are never locked, and neither is a game
		// once the full version or its step is bought.
		if (i <= 0 || !LocalControl.Instance.IsIAPLock || LocalControl.Instance.LoadIntData("OneStep" + gt) == 1)
			return false;
		// Mora stays locked while the Arith record is below LOCK_RECORD, for example 59 against
		// 60.
		return LocalControl.Instance.GetRecord(LOCK_ORDER[i - 1]) < GetLockRecord(LOCK_ORDER[i - 1]);
	}
	#endregion

	#region Item
	/// <summary>
	/// Each item can be spent once a question.
	/// </summary>
	public void ResetItem()
	{
		bEasyUsed = false;
		bOneStepUsed = false;
	}

	public bool UseEasyItem()
	{
		return UseItem("EasyItem", ref bEasyUsed);
	}

	public bool UseOneStepItem()
	{
		return UseItem("OneStepItem", ref bOneStepUsed);
	}

	bool UseItem(string key, ref bool bUsed)
	{
		// A player who has never used an item starts with START_ITEM_COUNT, so the first easy item
		// takes 3 down to 2.
		int iCount = DataManager.getInstance().GetInt(key, START_ITEM_COUNT);
		// The per-question flag blocks a second use until ResetItem clears it, even when items are
		// left.
		if (bUsed || iCount <= 0)
			return false;
		bUsed = true;
		DataManager.getInstance().SetInt(key, iCount - 1);
		return true;
	}
	#endregion

	#region Offer
	public void ShowLockDialog(GameType gt)
	{
		ShowOffer("STR_OFFER_LOCK", "one_step", OnOneStepResult);
	}

	public void ShowOneStepInTrainMessageDialog(GameType gt)
	{
		ShowOffer("STR_OFFER_ONE_STEP", "one_step", OnOneStepResult);
	}

	public void ShowIAPMessage()
	{
		if (LocalControl.Instance.IsIAPLock)
			ShowOffer("STR_OFFER_IAP", "full_version", OnIAPResult);
	}

	/// <summary>
	/// Hides whatever offer the message shows.
	/// </summary>
	public void HideIAPMessage()
	{
		HideDialog(null);
	}

	public void ShowIAPInTrainMessageDialog()
	{
		ShowOffer("STR_OFFER_IAP_TRAIN", "full_version", OnIAPResult);
	}

	public void ShowPayCityDialog()
	{
		ShowOffer("STR_PAY_CITY", "full_version", OnIAPResult);
	}

	public void HidePayCityDialog()
	{
		HideDialog("STR_PAY_CITY");
	}

	public void ShowOneStepDialog(bool bInGame)
	{
		if (bInGame && OnBillingInGame != null)
			OnBillingInGame();
		ShowOffer("STR_OFFER_ONE_STEP_ITEM", "one_step_item", delegate(bool bPaid)
		{
			// The event is cleared before the handler runs, so a handler that subscribes again is
			// kept for the next offer.
			Action<bool> handler = OnBillOneStepItemInSurvival;
			OnBillOneStepItemInSurvival = null;
			if (handler != null)
				handler(bPaid);
		});
	}

	public void BillingTime()
	{
		ShowTimeOffer("STR_OFFER_TIME", 0);
	}

	public void ShowLeftTimeDialog(int iLeftPoint)
	{
		ShowTimeOffer("STR_OFFER_LEFT_TIME", iLeftPoint);
	}

	void ShowTimeOffer(string key, int iLeftPoint)
	{
		if (OnBillingInGame != null)
			OnBillingInGame();
		ShowOffer(key, "time_item", delegate(bool bPaid)
		{
			if (bPaid)
			{
				LocalControl.Instance.StoreIntData("TimeItem", 1);
				ADD_TIME = BUY_ADD_TIME;
				ADD_TRAN_TIME = BUY_ADD_TRAN_TIME;
			}
			Action<bool> handler = OnBillTimeItemInSurvival;
			OnBillTimeItemInSurvival = null;
			if (handler != null)
				handler(bPaid);
		});
		// This runs after ShowOffer has set the text, so a {0} in the offer text becomes
		// iLeftPoint.
		DIALOG_TEXT.text = string.Format(DIALOG_TEXT.text, iLeftPoint);
	}

	void OnOneStepResult(bool bPaid)
	{
		if (!bPaid)
			return;
		// A paid step unlocks only the first locked game in LOCK_ORDER.
		foreach (GameType gt in LOCK_ORDER)
		{
			if (GetLockState(gt))
			{
				LocalControl.Instance.StoreIntData("OneStep" + gt, 1);
				break;
			}
		}
		LocalControl.Instance.UnlockOneStep();
	}

	void OnIAPResult(bool bPaid)
	{
		if (bPaid)
			LocalControl.Instance.UnlockIAP();
	}

	void ShowOffer(string key, string product, Action<bool> result)
	{
		strDialogKey = key;
		strProduct = product;
		BillResult = result;
		DIALOG_TEXT.text = TextTable.Instance.GetRandomText(key);
		DIALOG.SetActiveRecursively(true);
	}

	void HideDialog(string key)
	{
		// A null key hides any offer, while a named key hides only if that same offer is showing.
		if (key != null && key != strDialogKey)
			return;
		strDialogKey = null;
		BillResult = null;
		DIALOG.SetActiveRecursively(false);
	}

	void OnDialogBuy()
	{
		// The callback is copied because HideDialog clears BillResult; strProduct is left
		// untouched by HideDialog and is still set.
		Action<bool> result = BillResult;
		HideDialog(null);
		if (result != null)
			BillingService.Purchase(strProduct, result);
	}

	void OnDialogCancel()
	{
		Action<bool> result = BillResult;
		HideDialog(null);
		if (result != null)
			result(false);
	}
	#endregion
}
