/*
 * Product identifier constants for the diamond packs sold through in-app purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace EasyMobile
{

	public static class EM_IAPConstants
	{
		
		/// <summary>
		/// Being const, these strings are copied into referencing code at compile time, so changing
		/// one requires callers to be rebuilt.
		/// </summary>
		public const string Product_1700Diamonds = "1700Diamonds";

		
		public const string Product_23000Diamonds = "23000Diamonds";

		
		public const string Product_300Diamonds = "300Diamonds";

		
		public const string Product_9500Diamonds = "9500Diamonds";

		
		public const string Product_3600Diamonds = "3600Diamonds";

		
		public const string Product_800Diamonds = "800Diamonds";

	}
}
