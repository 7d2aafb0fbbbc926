// Stand-in for Prime31's GoogleIABManager (not Prime31's code): the billing events. Each handler is called on its own;
// one whose object was destroyed is skipped, and an exception in one is logged without stopping the others.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	internal static void Raise(Delegate handlers, params object[] args)
	{
		if (handlers == null)
		{
			return;
		}
		foreach (Delegate d in handlers.GetInvocationList())
		{
			UnityEngine.Object target = d.Target as UnityEngine.Object;
			if (d.Target is UnityEngine.Object && target == null)
			{
				continue;
			}
			try
			{
				d.DynamicInvoke(args);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}
	}
}
