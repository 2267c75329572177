/*
 * Asks a static Java bridge method, through Unity's JNI wrapper, whether the app signature hash
 * verifies, and disposes the class handle afterwards.
 */
using UnityEngine;

public static class AndroidBridgeChecks
{
    public static bool VerifyAppSignatureHash()
    {
        using (var bridge = new AndroidJavaClass("com.obnotiasandbox.AndroidBridge"))
        {
            return bridge.CallStatic<bool>("verifyAppSignatureHash");
        }
    }
}
