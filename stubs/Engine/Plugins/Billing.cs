// Stand-in for the store billing plug-in behind the game's IABManager: no money moves. Every purchase
// answers unpaid, except the one after a test's own call to SetNextAnswerPaid.
using System;
using System.Collections.Generic;

public static class Billing
{
	/// <summary>Product ids asked for, in order.</summary>
	public static readonly List<string> Requests = new List<string>();
	static bool s_bNextPaid;

	/// <summary>For tests only: the next purchase answers paid.</summary>
	public static void SetNextAnswerPaid() { s_bNextPaid = true; }

	public static void Purchase(string productID, Action<bool> onPaid)
	{
		Requests.Add(productID);
		bool paid = s_bNextPaid;
		s_bNextPaid = false;
		onPaid(paid);
	}
}
