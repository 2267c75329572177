using System;
using UnityEngine;
public class AndroidDialog : MonoBehaviour
{
    /// <summary>
    /// Implements the Java DialogInterface.OnClickListener interface so Android can call back into
    /// C# when a dialog button is pressed.
    /// </summary>
    private class CallbackClickListener : AndroidJavaProxy
    {
        private System.Action callback;
        /// <summary>
        /// Android calls this on its UI thread, not Unity's main thread; the button index is
        /// ignored, and a null callback leaves the tap only dismissing the dialog.
        /// </summary>
        public void onClick(AndroidJavaObject dialog, int which) { if (callback != null) { callback(); } }
        public CallbackClickListener(System.Action negativeAction) : base("android.content.DialogInterface$OnClickListener")
        {
            callback = negativeAction;
        }
    }
    /// <summary>
    /// Behaves the same as CallbackClickListener; it is used for the positive button.
    /// </summary>
    private class ActionClickListener : AndroidJavaProxy
    {
        private System.Action action;
        public void onClick(AndroidJavaObject dialog, int which) { if (action != null) { action(); } }
        public ActionClickListener(System.Action positiveAction) : base("android.content.DialogInterface$OnClickListener")
        {
            action = positiveAction;
        }
    }
    /// <summary>
    /// Looks up the running activity through the static currentActivity field of UnityPlayer, then
    /// posts the dialog construction to runOnUiThread, because Android views must be built on its
    /// UI thread; the method returns before the dialog appears.
    /// </summary>
    public static void ShowTwoButtonDialog(string message, string positiveText, string negativeText, System.Action positiveAction, System.Action negativeAction)
    {
        UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
        UnityEngine.AndroidJavaObject activity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(delegate ()
        {
            UnityEngine.AndroidJavaObject builder = new UnityEngine.AndroidJavaObject("android/app/AlertDialog$Builder", activity);
            // Builder setters return the builder itself, hence the generic Call whose result is
            // discarded.
            builder.Call<UnityEngine.AndroidJavaObject>("setMessage", message);
            // Cancelable, so back or outside taps close the dialog without running either action.
            builder.Call<UnityEngine.AndroidJavaObject>("setCancelable", true);
            builder.Call<UnityEngine.AndroidJavaObject>("setPositiveButton", positiveText, new ActionClickListener(positiveAction));
            builder.Call<UnityEngine.AndroidJavaObject>("setNegativeButton", negativeText, new CallbackClickListener(negativeAction));
            UnityEngine.AndroidJavaObject dialog = builder.Call<UnityEngine.AndroidJavaObject>("create");
            dialog.Call("show");
        }));
    }
    public static void ShowOneButtonDialog(string message, string buttonText, System.Action buttonAction)
    {
        UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
        UnityEngine.AndroidJavaObject activity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(delegate ()
        {
            UnityEngine.AndroidJavaObject builder = new UnityEngine.AndroidJavaObject("android/app/AlertDialog$Builder", activity);
            builder.Call<UnityEngine.AndroidJavaObject>("setMessage", message);
            // Not cancelable: the only way out is pressing the single button.
            builder.Call<UnityEngine.AndroidJavaObject>("setCancelable", false);
            // The single button uses the positive slot.
            builder.Call<UnityEngine.AndroidJavaObject>("setPositiveButton", buttonText, new ActionClickListener(buttonAction));
            UnityEngine.AndroidJavaObject dialog = builder.Call<UnityEngine.AndroidJavaObject>("create");
            dialog.Call("show");
        }));
    }
}
