// Stand-in for Unity IAP's receipt validation (not part of this build). The store keys are hidden data in
// the real project and are not carried here, so every receipt is refused: the purchase check stays in force.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public string purchaseToken { get; }
	}

	public static class GooglePlayTangle
	{
		/// <summary>No key data.</summary>
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle
	{
		/// <summary>No key data.</summary>
		public static byte[] Data() { return new byte[0]; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		/// <summary>Always throws: with no keys, no receipt can be proved genuine.</summary>
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Receipt not validated: no store keys.");
		}
	}
}
