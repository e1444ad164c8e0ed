// A plain stand-in for the store's billing service (an outside service): every purchase answers
// unpaid. Only a test's own call to AnswerPaidForTest makes it answer paid.
using System;
using UnityEngine;

public static class BillingService
{
	static bool answerPaid;

	public static void AnswerPaidForTest(bool paid) { answerPaid = paid; }

	public static void Purchase(string product, Action<bool> onResult)
	{
		Debug.Log("Billing " + product + ": " + (answerPaid ? "paid" : "unpaid"));
		onResult(answerPaid);
	}
}
