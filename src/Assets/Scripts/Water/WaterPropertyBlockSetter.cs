/*
 * Holds one MaterialPropertyBlock per water layer. Each block is created with the component and
 * kept for its lifetime, so a getter returns the same instance on every call. Any value a caller
 * sets on a block stays there for the next renderer that uses it.
 */
using UnityEngine;

namespace Assets.Scripts.Water {
	// The material property blocks of a water area, one per layer of the water, that WaterArea hands out.
	public class WaterPropertyBlockSetter : MonoBehaviour {
		/// <summary>
		/// BaseBlock is the only public field; the eight layer blocks are reached only through
		/// their getters.
		/// </summary>
		public MaterialPropertyBlock BaseBlock = new MaterialPropertyBlock();
		MaterialPropertyBlock caustics = new MaterialPropertyBlock(), surface = new MaterialPropertyBlock(), foam = new MaterialPropertyBlock(), reflection = new MaterialPropertyBlock();
		MaterialPropertyBlock refraction = new MaterialPropertyBlock(), depth = new MaterialPropertyBlock(), wave = new MaterialPropertyBlock(), shore = new MaterialPropertyBlock();

		public MaterialPropertyBlock GetCausticsBlock() => caustics;
		public MaterialPropertyBlock GetSurfaceBlock() => surface;
		public MaterialPropertyBlock GetFoamBlock() => foam;
		public MaterialPropertyBlock GetReflectionBlock() => reflection;
		public MaterialPropertyBlock GetRefractionBlock() => refraction;
		public MaterialPropertyBlock GetDepthBlock() => depth;
		public MaterialPropertyBlock GetWaveBlock() => wave;
		public MaterialPropertyBlock GetShoreBlock() => shore;
	}
}
