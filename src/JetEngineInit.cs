/*
 * Assigns the flame renderer its default material once at startup.
 */
using UnityEngine;

public class JetEngineInit : MonoBehaviour
{
	void Start()
	{
		FlameRenderer.material = FlameMaterialDefault;
	}

	public Material FlameMaterialDefault;

	public MeshRenderer FlameRenderer;
}
