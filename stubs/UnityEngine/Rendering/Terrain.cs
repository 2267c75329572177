// Stand-in for Unity's Terrain, TerrainData and SplatPrototype: size, material and splat maps are kept and read back; nothing is drawn.
using System;

namespace UnityEngine
{
    public class SplatPrototype
    {
        public Texture2D texture;
    }

    public sealed class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000f, 600f, 1000f);
        public int alphamapResolution = 512;
        public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
        [SerializeField] private float[] m_Alphamaps;   // [y, x, layer] flattened; until set, the first layer covers everything

        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;
        public int alphamapLayers => splatPrototypes.Length;

        float At(int x, int y, int l) => m_Alphamaps != null && m_Alphamaps.Length == alphamapResolution * alphamapResolution * alphamapLayers
            ? m_Alphamaps[(y * alphamapResolution + x) * alphamapLayers + l] : (l == 0 ? 1f : 0f);

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            // Coordinates outside the map are clamped to its edge here, while Unity reports an
            // out-of-bounds error for such a region.
            int n = alphamapResolution - 1;
            var maps = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        maps[j, i, l] = At(Math.Clamp(x + i, 0, n), Math.Clamp(y + j, 0, n), l);
            return maps;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int layers = alphamapLayers, res = alphamapResolution;
            var all = new float[res * res * layers];
            for (int j = 0; j < res; j++)
                for (int i = 0; i < res; i++)
                    for (int l = 0; l < layers; l++)
                        all[(j * res + i) * layers + l] = At(i, j, l);
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < Math.Min(layers, map.GetLength(2)); l++)
                        if (y + j < res && x + i < res) all[((y + j) * res + x + i) * layers + l] = map[j, i, l];
            m_Alphamaps = all;
        }
    }

    public class Terrain : Behaviour
    {
        public enum MaterialType { BuiltInStandard, BuiltInLegacyDiffuse, BuiltInLegacySpecular, Custom }

        public TerrainData terrainData;
        public Material materialTemplate;
        public MaterialType materialType;
        public float basemapDistance = 1000f;
    }
}
