/*
 * Swaps the renderer between a water material and a diffuse material as the object enters and
 * leaves triggers tagged "Water". Entering applies that area's property block, and leaving
 * restores the block captured in Awake.
 */
using UnityEngine;

namespace Assets.Scripts.Water
{
	public class WaterMaterialSwitcher : MonoBehaviour
	{
		[SerializeField]
		private Renderer renderer;

		[SerializeField]
		private Material waterMaterial;

		[SerializeField]
		private Material diffuseMaterial;

		private MaterialPropertyBlock defaultPropertyBlock;

		public void Awake()
		{
			defaultPropertyBlock = new MaterialPropertyBlock();
			// Snapshot of the renderer's starting properties, taken before any trigger callback so
			// exit can restore it.
			renderer.GetPropertyBlock(defaultPropertyBlock);
		}

		public void OnTriggerExit(Collider other)
		{
			if (other.tag == "Water")
			{
				renderer.sharedMaterial = diffuseMaterial;
				renderer.SetPropertyBlock(defaultPropertyBlock);
			}
		}

		public void OnTriggerEnter(Collider other)
		{
			if (other.tag == "Water")
			{
				MaterialPropertyBlock materialPropertyBlock = other.GetComponent<WaterArea>().BaseBlock;
				renderer.sharedMaterial = waterMaterial;
				renderer.SetPropertyBlock(materialPropertyBlock);
			}
		}
	}
}
