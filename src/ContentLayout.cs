using UnityEngine;

// Helpers for lists laid out under a content transform.
public static class ContentLayout
{
    public static void ClearTransform(Transform content)
    {
        foreach (Transform child in content)
        {
            Object.Destroy(child.gameObject);
        }
    }
}
