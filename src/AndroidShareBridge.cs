/*
 * Builds an Android send intent through Unity's Java bridge and opens the system share chooser
 * from the current activity. Every public overload passes its text, an optional second text and an
 * optional file path into SendShareIntent, filling missing arguments with null.
 */
using UnityEngine;

public class AndroidShareBridge
{
	/// <summary>
	/// Static initialisers run once, when the class is first touched, so the activity fetched then
	/// is reused for every later share.
	/// </summary>
	private static AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

	private static AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

	public static void ShareSimpleText(string value1)
	{
		ShareText(value1, null, null);
	}

	public static void ShareText(string value1)
	{
		ShareText(value1, null, null);
	}

	public static void ShareTextOnly(string value1)
	{
		ShareText(value1, null, null);
	}

	public static void ShareTextSimple(string value1)
	{
		ShareText(value1, null, null);
	}

	public static void ShareText(string value1, string value2, string value3)
	{
		SendShareIntent(value1, value2, value3);
	}

	public static void ShareText(string value1, string value2)
	{
		ShareText(value1, value2, null);
	}

	static void SendShareIntent(string value1, string value2, string value3)
	{
		using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
		{
			intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
			// A non-empty file path switches the MIME type to image/png; otherwise the intent
			// carries plain text.
			intent.Call<AndroidJavaObject>("setType", string.IsNullOrEmpty(value3) ? "text/plain" : "image/png" );

			if (!string.IsNullOrEmpty(value2))
			{
				// The two texts are joined with a tab, so "Hi" and "example" become "Hi\texample".
				value1 = value1 + "\t" + value2;
			}
			if (!string.IsNullOrEmpty(value1))
			{
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", value1);
			}
			if (!string.IsNullOrEmpty(value3))
			{
				// The path becomes a file Uri through Uri.fromFile and is attached as the stream
				// extra.
				AndroidJavaClass clsUri = new AndroidJavaClass("android.net.Uri");
				AndroidJavaObject objFile = new AndroidJavaObject("java.io.File", value3);
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", clsUri.CallStatic<AndroidJavaObject>("fromFile", objFile));
			}

			// The chooser wraps the configured intent and has an empty title.
			AndroidJavaObject jChooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, "");
			jChooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.INITIAL_INTENTS", intent);

			context.Call("startActivity", jChooser);
		}
	}
}
