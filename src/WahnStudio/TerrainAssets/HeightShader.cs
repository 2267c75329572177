/*
 * Keeps a height-banded material in step with a HeightShaderProperties object: per-level heights,
 * textures, colours and tiling, plus water level, slope and brightness. Values are copied to and
 * from shader properties named "_" plus the level name plus a suffix. Initialize stores the
 * material and sets it as the custom materialTemplate of a Terrain on the same GameObject, or
 * otherwise on its MeshRenderer. It then reads properties back from the material, marks the
 * component initialized and writes them again. In Local mode heights are stored relative to the
 * object's world y, and that y is added back on every write.
 */
namespace WahnStudio.TerrainAssets
{
    using UnityEngine;

    /// <summary>
    /// Unity runs this component's callbacks in the editor too, not only in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class HeightShader : MonoBehaviour
    {
        [HideInInspector]
        public Terrain terrain;
        [HideInInspector]
        public MeshRenderer meshRenderer;
        /// <summary>
        /// SerializeField keeps the private material saved with the scene while HideInInspector
        /// hides it.
        /// </summary>
        [HideInInspector, SerializeField]
        private Material m_heightmaterial;
        [HideInInspector]
        public Shader shader;
        [HideInInspector]
        public HeightShaderProperties properties;
        [HideInInspector]
        public bool isInitialized;

        /// <summary>
        /// Zero in Global mode, otherwise the object's world y; it is added to every height written
        /// to the material.
        /// </summary>
        public float ZeroOrElevationOffset
        {
            get
            {
                return (this.properties.relationType == HeightShaderProperties.RelationScope.Global) ? 0f : base.transform.position.y;
            }
        }

        /// <summary>
        /// The meshRenderer branch relies on DefaultInitialize having run without a Terrain,
        /// because only then is meshRenderer assigned.
        /// </summary>
        public float TerrainHeight
        {
            get
            {
                if (this.terrain != null)
                {
                    return this.terrain.terrainData.size.y;
                }
                return this.meshRenderer.bounds.size.y;
            }
        }

        /// <summary>
        /// Each level writes four properties, for example level Grass gives "_Grass",
        /// "_GrassTexture", "_GrassColor" and "_GrassTextureSize". UnderWater skips its height,
        /// which goes out as _WaterLevel instead. In Local mode at y = 10, a height of 5 is written
        /// as 15.
        /// </summary>
        public void DefaultWriteProperties()
        {
            if (this.HeightMaterial != null)
            {
                foreach (HeightShaderLevel level in this.properties.levels)
                {
                    if (level.name != "UnderWater")
                    {
                        this.HeightMaterial.SetFloat("_" + level.name, level.height + this.ZeroOrElevationOffset);
                    }
                    this.HeightMaterial.SetTexture("_" + level.name + "Texture", level.texture);
                    this.HeightMaterial.SetColor("_" + level.name + "Color", level.color);
                    this.HeightMaterial.SetFloat("_" + level.name + "TextureSize", level.textureTiling);
                }
                this.HeightMaterial.SetFloat("_WaterLevel", this.properties.waterLevel + this.ZeroOrElevationOffset);
                this.HeightMaterial.SetFloat("_Slope", this.properties.slopeFader);
                this.HeightMaterial.SetFloat("_Brightness", this.properties.brightness);
            }
            else
            {
                Debug.LogError("Height Shader has been corrupted, please Initialize");
                // Clearing the flag makes the next DefaultReadProperties rescale heights again.
                this.isInitialized = false;
            }
        }

        public virtual void WriteProperties()
        {
            this.DefaultWriteProperties();
        }

        /// <summary>
        /// Subtracts the world y from every stored height, and UnderWater takes the reduced water
        /// level. The write then adds y back, so the material keeps its values: at y = 20 a stored
        /// 50 becomes 30 and is written as 50 again. The current mode is not checked, so a second
        /// call subtracts again.
        /// </summary>
        public void CurrentGlobalToLocal()
        {
            foreach (HeightShaderLevel level in this.properties.levels)
            {
                if (level.name != "UnderWater")
                {
                    level.height -= base.transform.position.y;
                    continue;
                }
                this.properties.waterLevel -= base.transform.position.y;
                level.height = this.properties.waterLevel;
            }
            this.properties.relationType = HeightShaderProperties.RelationScope.Local;
            this.WriteProperties();
        }

        /// <summary>
        /// Needs terrain; without one the access throws.
        /// </summary>
        public float BaseMapDistance
        {
            get
            {
                return this.terrain.basemapDistance;
            }
            set
            {
                this.terrain.basemapDistance = value;
            }
        }

        /// <summary>
        /// The getter also rebinds terrain.materialTemplate whenever it differs, so merely reading
        /// the material restores it on the terrain.
        /// </summary>
        public Material HeightMaterial
        {
            get
            {
                if ((this.terrain != null) && (this.m_heightmaterial != this.terrain.materialTemplate))
                {
                    this.terrain.materialTemplate = this.m_heightmaterial;
                }
                return this.m_heightmaterial;
            }
            set
            {
                this.m_heightmaterial = value;
                if ((this.terrain != null) && (this.m_heightmaterial != this.terrain.materialTemplate))
                {
                    this.terrain.materialTemplate = this.m_heightmaterial;
                }
            }
        }

        public virtual void Initialize(Material material)
        {
            this.DefaultInitialize(material);
        }

        /// <summary>
        /// The material is stored before ReadProperties because reading goes through
        /// HeightMaterial. isInitialized turns true only afterwards, so this read scales heights.
        /// With neither a Terrain nor a MeshRenderer, GetComponent gives null and the assignment
        /// throws.
        /// </summary>
        public void DefaultInitialize(Material material)
        {
            this.m_heightmaterial = material;
            this.terrain = base.gameObject.GetComponent<Terrain>();
            this.ReadProperties();
            if (this.terrain != null)
            {
                this.terrain.materialTemplate = this.HeightMaterial;
                this.terrain.materialType = Terrain.MaterialType.Custom;
            }
            else
            {
                this.meshRenderer = base.GetComponent<MeshRenderer>();
                this.meshRenderer.sharedMaterial = this.HeightMaterial;
            }
            this.isInitialized = true;
            this.WriteProperties();
        }

        /// <summary>
        /// Before initialization, heights and water level read from the material are multiplied by
        /// the object's height over 260: on a terrain 520 high, a stored 100 becomes 200.
        /// Afterwards the factor is 1. Textures, colours, tiling, brightness and slope are never
        /// scaled. The properties object is replaced by a new one each time.
        /// </summary>
        public void DefaultReadProperties()
        {
            float num;
            if (!this.isInitialized)
            {
                if (this.terrain != null)
                {
                    num = this.terrain.terrainData.size.y / 260f;
                }
                else
                {
                    num = base.GetComponent<MeshRenderer>().bounds.size.y / 260f;
                }
            }
            else
            {
                num = 1f;
            }
            this.properties = new HeightShaderProperties(this.HeightMaterial.GetFloat("_WaterLevel") * num);
            foreach (HeightShaderLevel level in this.properties.levels)
            {
                if (level.name != "UnderWater")
                {
                    level.height = this.HeightMaterial.GetFloat("_" + level.name) * num;
                }
                else
                {
                    level.height = this.properties.waterLevel;
                }
                level.texture = this.HeightMaterial.GetTexture("_" + level.name + "Texture");
                level.color = this.HeightMaterial.GetColor("_" + level.name + "Color");
                level.textureTiling = this.HeightMaterial.GetFloat("_" + level.name + "TextureSize");
            }
            this.properties.brightness = this.HeightMaterial.GetFloat("_Brightness");
            this.properties.slopeFader = this.HeightMaterial.GetFloat("_Slope");
        }

        public virtual void ReadProperties()
        {
            this.DefaultReadProperties();
        }
    }

}
