/*
 * On Start, initializes Prime31 Google Play billing with signature auto-verification unless the
 * static Inited flag is already true.
 */
using UnityEngine;

public class InAppsInit : MonoBehaviour
{
	public static bool Inited;

	private void Start()
	{
		if (!Inited)
		{
			InitBilling();
		}
	}

	private void InitBilling()
	{
		Prime31.GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY", true);
		Prime31.GoogleIAB.setAutoVerifySignatures(autoVerify: true);
	}
}
