using UnityEngine;

public static class ContentLayout
{
	public static void ClearChildren(Transform parent)
	{
		foreach (Transform child in parent)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
