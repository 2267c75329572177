/*
 * Logs in to PlayFab at start with a device-derived custom ID, creating an account if needed; the
 * "logged" PlayerPrefs flag reads 1 only after a successful login.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class PlayFabLogin : MonoBehaviour
{
	private void Start()
	{
		PlayerPrefs.SetInt("logged", 0);
		// On iOS no login is attempted, so "logged" stays 0.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { CustomId = DeviceIdentifier.GetDeviceId(), CreateAccount = true };
		PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
	}

	private void OnLoginSuccess(LoginResult result)
	{
		PlayerPrefs.SetInt("logged", 1);
		// Only logins to an existing account reach the follow-up hook.
		if (result.NewlyCreated)
		{
			Debug.Log("New Account Created");
		}
		else
		{
			Debug.Log("Successful login");
			OnExistingAccountLogin();
		}
	}

	private void OnExistingAccountLogin()
	{
	}

	private void OnLoginFailure(PlayFabError error)
	{
		Debug.LogWarning("Something went wrong with your login attempt.  :(");
		Debug.LogError("Here's some debug information:");
		Debug.LogError(error.GenerateErrorReport());
	}
}
