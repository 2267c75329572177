/*
 * Gives other code access to a water body's material property blocks by forwarding each request to
 * one serialized WaterPropertyBlockSetter, with no state or logic of its own. Getters that differ
 * only by an ordinal suffix make the same call on that setter. So callers get whatever the setter
 * supplies for that kind of block, not a separate block per suffix.
 */
using UnityEngine;

namespace Assets.Scripts.Water {
	public class WaterArea : MonoBehaviour {
		/// <summary>
		/// Assigned in the Inspector. Every getter below dereferences it, so if it is left
		/// unassigned each call throws a NullReferenceException.
		/// </summary>
		[SerializeField] private WaterPropertyBlockSetter waterProperties;
		
		/// <summary>
		/// All Caustics getters, with or without a suffix, call GetCausticsBlock. Whether repeated
		/// calls return one shared instance is decided by the setter.
		/// </summary>
		public MaterialPropertyBlock GetCausticsBlockPrimary() => waterProperties.GetCausticsBlock();

		public MaterialPropertyBlock GetCausticsBlockQuaternary() => waterProperties.GetCausticsBlock();

		public MaterialPropertyBlock GetSurfaceBlockQuaternary() => waterProperties.GetSurfaceBlock();

		public MaterialPropertyBlock GetFoamBlockSecondary() => waterProperties.GetFoamBlock();

		public MaterialPropertyBlock GetFoamBlockPrimary() => waterProperties.GetFoamBlock();

		public MaterialPropertyBlock GetCausticsBlockQuinary() => waterProperties.GetCausticsBlock();

		public MaterialPropertyBlock GetSurfaceBlockPrimary() => waterProperties.GetSurfaceBlock();

		/// <summary>
		/// The same pattern holds for reflection: each Reflection variant calls GetReflectionBlock.
		/// </summary>
		public MaterialPropertyBlock GetReflectionBlockPrimary() => waterProperties.GetReflectionBlock();

		public MaterialPropertyBlock GetRefractionBlock() => waterProperties.GetRefractionBlock();

		public MaterialPropertyBlock GetCausticsBlockSecondary() => waterProperties.GetCausticsBlock();

		public MaterialPropertyBlock GetDepthBlockPrimary() => waterProperties.GetDepthBlock();

		public MaterialPropertyBlock GetSurfaceBlock() => waterProperties.GetSurfaceBlock();

		public MaterialPropertyBlock GetSurfaceBlockTertiary() => waterProperties.GetSurfaceBlock();

		public MaterialPropertyBlock GetDepthBlock() => waterProperties.GetDepthBlock();

		public MaterialPropertyBlock GetSurfaceBlockSecondary() => waterProperties.GetSurfaceBlock();

		public MaterialPropertyBlock GetRefractionBlockSecondary() => waterProperties.GetRefractionBlock();

		public MaterialPropertyBlock GetWaveBlock() => waterProperties.GetWaveBlock();

		public MaterialPropertyBlock GetWaveBlockPrimary() => waterProperties.GetWaveBlock();

		public MaterialPropertyBlock GetSurfaceBlockQuinary() => waterProperties.GetSurfaceBlock();

		public MaterialPropertyBlock GetFoamBlockTertiary() => waterProperties.GetFoamBlock();

		public MaterialPropertyBlock GetShoreBlockPrimary() => waterProperties.GetShoreBlock();

		public MaterialPropertyBlock GetFoamBlockQuaternary() => waterProperties.GetFoamBlock();

		public MaterialPropertyBlock GetRefractionBlockPrimary() => waterProperties.GetRefractionBlock();

		public MaterialPropertyBlock GetFoamBlock() => waterProperties.GetFoamBlock();

		public MaterialPropertyBlock GetReflectionBlock() => waterProperties.GetReflectionBlock();

		public MaterialPropertyBlock GetReflectionBlockSecondary() => waterProperties.GetReflectionBlock();

		public MaterialPropertyBlock GetRefractionBlockTertiary() => waterProperties.GetRefractionBlock();

		public MaterialPropertyBlock GetShoreBlock() => waterProperties.GetShoreBlock();

		public MaterialPropertyBlock GetCausticsBlockTertiary() => waterProperties.GetCausticsBlock();

		public MaterialPropertyBlock GetFoamBlockQuinary() => waterProperties.GetFoamBlock();

		/// <summary>
		/// Reads the setter's BaseBlock on every access instead of caching it, so if the setter
		/// replaces that block the new one is returned here.
		/// </summary>
		public MaterialPropertyBlock BaseBlock {
			get => waterProperties.BaseBlock;
		}

		public MaterialPropertyBlock GetFoamBlockSenary() => waterProperties.GetFoamBlock();

		/// <summary>
		/// Method form of the BaseBlock property; both read the same member of the setter.
		/// </summary>
		public MaterialPropertyBlock GetBaseBlock() => waterProperties.BaseBlock;
	}
}
