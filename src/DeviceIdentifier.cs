/*
 * Returns Unity's per-device unique identifier from SystemInfo, unchanged.
 */
using UnityEngine;

public static class DeviceIdentifier
{
	public static string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
