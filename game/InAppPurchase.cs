/*
 * Wraps StoreKitBinding purchases of the single BuyMode product behind a lazily created singleton.
 * The constructor hooks private handlers to StoreKitManager events. Buy hands the product
 * identifier to StoreKitBinding when payments are allowed, and the outcome arrives later through
 * those handlers. A successful purchase or receipt validation raises purchasesEvent(true) only
 * when the recorded product identifier matches IAP_BUY_MODE, while failure, cancellation and
 * failed validation raise purchasesEvent(false).
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppPurchase
{
	public delegate void delPurchasesEvent( bool bSuccess );
	public delPurchasesEvent purchasesEvent;

	private const string IAP_BUY_MODE_IPAD = "rbsummer.hd.modebuy";
	private const string IAP_BUY_MODE_IPHONE = "rbsummer.modebuy";
	//======================================================
	private string IAP_BUY_MODE = string.Empty;
	//======================================================
	public enum IAP
	{
		BuyMode = 0,
	}
	//======================================================
	private string productIdentifier;
	private string productReceipt;
	//======================================================
	private InAppPurchase()
	{
		// Assigned inside the constructor, so Instance is already non-null when getInstance goes
		// on to call Init.
		Instance = this;
		StoreKitManager.purchaseSuccessful += purchaseSuccessful;
		StoreKitManager.purchaseCancelled += purchaseCancelled;
		StoreKitManager.purchaseFailed += purchaseFailed;

		StoreKitManager.receiptValidationFailed += receiptValidationFailed;
		StoreKitManager.receiptValidationRawResponseReceived += receiptValidationRawResponseReceived;
		StoreKitManager.receiptValidationSuccessful += receiptValidationSuccessful;

		StoreKitManager.productListReceived += productListReceived;
		StoreKitManager.productListRequestFailed += productListRequestFailed;
	}

	//======================================================
	static InAppPurchase Instance = null;
	/// <summary>
	/// The first call creates the instance, which hooks the StoreKitManager events once; later
	/// calls return that same object.
	/// </summary>
	public static InAppPurchase getInstance()
	{
		if (Instance == null)
		{
			Instance = new InAppPurchase();
			Instance.Init();
		}
		
		return Instance;
	}

	//======================================================
	private void Init()
	{
	}

	public void requestProductDataAll()
	{
		Debug.Log("IAP : " + IAP_BUY_MODE);
		string[] productIdentifiers = new string[] {
			IAP_BUY_MODE,
		};
		StoreKitBinding.requestProductData(productIdentifiers);
		Debug.Log("============= Get All ProcuctData =============");
	}

	public void Buy(IAP _input)
	{
		switch (_input)
		{
			case IAP.BuyMode:
				Buy(IAP_BUY_MODE, 1);
				break;
		}
	}

	/// <summary>
	/// When payments are not allowed nothing is bought and purchasesEvent is not raised.
	/// </summary>
	void Buy(string iname, int inumber)
	{
		if (StoreKitBinding.canMakePayments())
		{
			StoreKitBinding.purchaseProduct(iname, inumber);
		}
		else
		{
			Debug.Log("StoreKitBinding.canMakePayments() " + StoreKitBinding.canMakePayments());
		}
	}

	public void validateReceipt(string receipt, bool isTest)
	{
		StoreKitBinding.validateReceipt(receipt, isTest);
	}

	//======================================================
	void purchaseSuccessful(StoreKitTransaction skt)
	{
		productIdentifier = skt.productIdentifier;
		productReceipt = skt.base64EncodedTransactionReceipt;
		sucessToDo();
	}

	
	void purchaseFailed(string error)
	{
		// Invoked without a null check, unlike purchasesFinsh, so a listener has to be set before
		// a purchase can fail.
		purchasesEvent(false);
	}

	
	void purchaseCancelled(string error)
	{
		purchasesEvent(false);
	}

	
	void productListReceived(List<StoreKitProduct> productList)
	{
	}

	
	void productListRequestFailed(string error)
	{
		Debug.Log("productListRequestFailed");
	}

	
	void receiptValidationSuccessful()
	{
		sucessToDo();
	}


	void sucessToDo()
	{

		// receiptValidationSuccessful relies on the identifier stored by the last
		// purchaseSuccessful, so validation has to follow a purchase in the same session.
		if (productIdentifier == IAP_BUY_MODE)
		{
			purchasesFinsh();
		}
	}

	
	void receiptValidationFailed(string error)
	{
		purchasesEvent(false);
	}

	
	void receiptValidationRawResponseReceived(string response)
	{
	}

	//========================================================
	void purchasesFinsh()
	{
		if (purchasesEvent != null) purchasesEvent(true);
	}

}
