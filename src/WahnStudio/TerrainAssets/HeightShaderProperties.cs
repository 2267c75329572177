/*
 * Holds serializable height-shader settings: six named levels, water height, slope fade,
 * brightness, a base-map distance behind a plain property, and a global or local relation scope.
 * The constructor fills the levels before storing the given water level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WahnStudio.TerrainAssets
{
	[Serializable]
	public class HeightShaderProperties
	{
		public HeightShaderProperties(float waterLvl)
		{
			this.levels = this.CreateLevelSet12();
			this.waterLevel = waterLvl;
		}

		public float baseMapDistance
		{
			get
			{
				return this.baseMapDistanceValue;
			}
			set
			{
				this.baseMapDistanceValue = value;
			}
		}

		public HeightShaderLevel[] CreateLevelSet12()
		{
			List<HeightShaderLevel> list = new List<HeightShaderLevel>();
			string text = string.Empty;
			// The loop index picks each name, so the returned array always holds six levels, index
			// 0 UnderWater through index 5 LastLevel.
			for (int i = 0; i < 6; i++)
			{
				switch (i)
				{
				case 0:
					text = "UnderWater";
					break;
				case 1:
					text = "Beach";
					break;
				case 2:
					text = "Level1";
					break;
				case 3:
					text = "Level2";
					break;
				case 4:
					text = "Level3";
					break;
				case 5:
					text = "LastLevel";
					break;
				}
				list.Add(new HeightShaderLevel(text));
			}
			return list.ToArray();
		}

		public HeightShaderLevel[] levels;

		public float waterLevel;

		public float slopeFader;

		public float brightness;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float baseMapDistanceValue;

		public HeightShaderProperties.RelationScope relationType;

		public enum RelationScope
		{
			Global,
			Local
		}
	}
}
