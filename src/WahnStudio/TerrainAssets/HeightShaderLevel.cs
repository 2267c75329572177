/*
 * One serializable level of a height-based terrain shader: its name, height, texture, colour and
 * texture tiling.
 */
using System;
using UnityEngine;

namespace WahnStudio.TerrainAssets
{
	[Serializable]
	public class HeightShaderLevel
	{
		public HeightShaderLevel(string name)
		{
			this.name = name;
		}

		public string name;

		public float height;

		public Texture texture;

		public Color color;

		public float textureTiling;
	}
}
