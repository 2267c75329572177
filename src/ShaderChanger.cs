/*
 * On Awake, puts the primary shader from GameSettings2 on every listed renderer's material.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderChanger : MonoBehaviour
{
	private void Awake()
	{
		Shader shader = GameSettings2.Instance.GetPrimaryShader();
		for (int i = 0; i < this.Renderers.Count; i++)
		{
			Renderer renderer = this.Renderers[i];
			// Changing sharedMaterial affects every object that uses the same material.
			renderer.sharedMaterial.shader = shader;
		}
	}

	public List<Renderer> Renderers = new List<Renderer>();
}
