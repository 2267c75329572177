/*
 * Coroutines that hand results to callbacks instead of returning them, so they must be driven by a
 * coroutine runner. One checks connectivity; the other uploads a file to UploadUrl and reports its
 * expected address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class NetworkCoroutines
{
	public static string UploadUrl = Environment.GetEnvironmentVariable("BUILD_UPLOAD_URL") ?? "http://files.example/game";

	public static IEnumerator CheckConnection(Action<bool> resultCallback)
	{
		WWW request = new WWW("http://google.com");
		yield return request;
		// Any non-null error counts as no connection; the response body is unused.
		bool hasError = request.error != null;
		bool flag = hasError;
		if (flag)
		{
			resultCallback(false);
		}
		else
		{
			resultCallback(true);
		}
		yield break;
	}

	public static IEnumerator UploadFile(string filePath, Action<string> successCallback, Action<string> errorCallback)
	{
		// A missing or unreadable file throws here, before any callback runs.
		byte[] fileBytes = File.ReadAllBytes(filePath);
		List<IMultipartFormSection> formSections = new List<IMultipartFormSection>();
		formSections.Add(new MultipartFormFileSection("uploaded_file", fileBytes, Path.GetFileName(filePath), "application/octet-stream"));
		UnityWebRequest request = UnityWebRequest.Post(UploadUrl + "/upload.php", formSections);
		yield return request.SendWebRequest();
		bool hasError = request.isNetworkError || request.isHttpError;
		bool flag = hasError;
		if (flag)
		{
			Debug.Log(request.error);
			errorCallback(request.error);
		}
		else
		{
			Debug.Log("File upload complete! " + request.downloadHandler.text);
			// The URL comes from the local file name, not the server response.
			successCallback(UploadUrl + "/uploads/" + Path.GetFileName(filePath));
		}
		yield break;
	}
}
