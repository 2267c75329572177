/*
 * Maps Unity materials and terrain textures to surface names using a settings asset loaded lazily
 * from Resources. On the first lookup, the serialized material and texture pairs are turned into
 * arrays of name and hash-key entries, sorted by key and held in static fields shared by all
 * callers. A lookup hashes the target object and binary-searches the matching array. For a raycast
 * hit, the code tries the hit's material, then its terrain texture, then a CustomSurface component
 * on the collider. A missing asset, any miss, or a trigger or absent collider yields UNKNOWN, and
 * the Try wrappers report whether a real name came back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartFPController
{
    public sealed class SurfaceDetector : ScriptableObject
    {
        /// <summary>
        /// Not stored in the asset, so each loaded instance starts false and rebuilds the static
        /// tables once.
        /// </summary>
        [NonSerialized]
        private bool inited = false;
        /// <summary>
        /// Kept sorted ascending by Key so FindIndex can binary-search them; empty until Initialize
        /// runs.
        /// </summary>
        private static SurfaceEntry[] materialsInfo = new SurfaceEntry[0];
        private static SurfaceEntry[] texturesInfo = new SurfaceEntry[0];
        private static Comparison<SurfaceEntry> keyComparison;

        [SerializeField]
        private SData[] m_Materials = new SData[0];
        [SerializeField]
        private SData[] m_Textures = new SData[0];
        [SerializeField]
        private string[] m_Names = new string[0];

        public const string UNKNOWN = "UNKNOWN";
        /// <summary>
        /// Cached asset, filled on first access to the instance property.
        /// </summary>
        private static SurfaceDetector rawInstance = null;


        public static bool TryLookupSurface1(Texture texture, out string surfaceName)
        {
            surfaceName = ResolveSurfaceName(texture);
            // True only when the result differs from UNKNOWN, so a surface configured with that
            // exact name also reports false.
            return surfaceName != UNKNOWN;
        }
        private static bool isValid
        {
            get
            {
                return instance != null;
            }
        }
        private static void Initialize()
        {
            // Assumes instance is non-null; each public caller checks isValid before calling this.
            if (!instance.inited)
            {
                instance.inited = true;
                BuildEntries(instance.m_Materials, out materialsInfo);
                BuildEntries(instance.m_Textures, out texturesInfo);
            }
        }
        public static string ResolveSurfaceName(Texture texture)
        {
            if (!isValid)
            {
                LogInstanceNotFound();
                return UNKNOWN;
            }
            Initialize();
            int num;
            int? num2 = FindIndex(texturesInfo, texture);
            // A null result from FindIndex becomes -1, which the check below treats as not found.
            num = ((num2 != null) ? num2.GetValueOrDefault() : -1);
            if (num >= 0)
            {
                return texturesInfo[num].Name;
            }
            return UNKNOWN;
        }
        public static int count
        {
            get
            {
                return instance.m_Names.Length;
            }
        }
        public static bool TryLookupSurface29(Material material, out string surfaceName)
        {
            surfaceName = ResolveSurfaceName(material);
            return surfaceName != UNKNOWN;
        }
        private static SurfaceDetector instance
        {
            get
            {
                if (rawInstance == null)
                {
                    // Loads the asset named after the type from a Resources folder; if none exists
                    // this stays null and the next access tries again.
                    rawInstance = Resources.Load<SurfaceDetector>(typeof(SurfaceDetector).Name);
                }
                return rawInstance;
            }
        }

        public static string[] allNames
        {
            get
            {
                return instance.m_Names;
            }
        }
        public static string ResolveSurfaceName(RaycastHit hit)
        {
            if (!isValid)
            {
                LogInstanceNotFound();
                return UNKNOWN;
            }
            // Trigger colliders never count as surfaces, so they return before the tables are
            // built.
            if (hit.collider == null || hit.collider.isTrigger)
            {
                return UNKNOWN;
            }
            Initialize();
            int num;
            int? num2 = FindIndex(materialsInfo, SurfaceExtensions.GetMaterial(hit));
            num = ((num2 != null) ? num2.GetValueOrDefault() : -1);
            if (num >= 0)
            {
                return materialsInfo[num].Name;
            }
            int? num3 = FindIndex(texturesInfo, SurfaceExtensions.GetTerrainTexture(hit));
            num = ((num3 != null) ? num3.GetValueOrDefault() : -1);
            if (num >= 0)
            {
                return texturesInfo[num].Name;
            }
            // Last fallback, used only when neither the material table nor the texture table
            // matched.
            CustomSurface component = hit.collider.GetComponent<CustomSurface>();
            if (component != null)
            {
                return component.SurfaceName;
            }
            return UNKNOWN;
        }
        private static int? FindIndex(SurfaceEntry[] entries, UnityEngine.Object target)
        {
            if (target == null || entries.Length == 0)
            {
                return null;
            }
            int num = 0;
            int num2 = entries.Length;
            int hashCode = target.GetHashCode();
            // Hashes outside the first and last keys cannot match, so the search is skipped.
            if (hashCode >= entries[num].Key && hashCode <= entries[num2 - 1].Key)
            {
                // Lower-bound search: with keys [3,7,7,12] and hash 7, the range narrows from 0..4
                // through mid 2, then 1, then 0, ending at index 1. This is the first of the
                // duplicate keys. Because the hash is within range, the result always indexes a
                // real entry.
                while (num < num2)
                {
                    int num3 = num + (num2 - num) / 2;
                    if (hashCode <= entries[num3].Key)
                    {
                        num2 = num3;
                    }
                    else
                    {
                        num = num3 + 1;
                    }
                }
                if (entries[num2].Key == hashCode)
                {
                    return new int?(num2);
                }
            }
            return null;
        }
        /// <summary>
        /// Copies each name and target hash into a fresh array, then sorts it by key. The
        /// comparison delegate is created once and reused for both tables.
        /// </summary>
        private static void BuildEntries(SData[] data, out SurfaceEntry[] entries)
        {
            entries = new SurfaceEntry[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                entries[i] = new SurfaceEntry(data[i].surfaceName, data[i].TargetHash08());
            }
            SurfaceEntry[] array = entries;
            if (keyComparison == null)
            {
                keyComparison = new Comparison<SurfaceEntry>(CompareByKey);
            }
            Array.Sort<SurfaceEntry>(array, keyComparison);
        }
        public static string ResolveSurfaceName(Material material)
        {
            if (!isValid)
            {
                LogInstanceNotFound();
                return UNKNOWN;
            }
            Initialize();
            int num;
            int? num2 = FindIndex(materialsInfo, material);
            num = ((num2 != null) ? num2.GetValueOrDefault() : -1);
            if (num >= 0)
            {
                return materialsInfo[num].Name;
            }
            return UNKNOWN;
        }
        private static int CompareByKey(SurfaceEntry first, SurfaceEntry second)
        {
            // CompareTo avoids the overflow that subtracting two large hash codes could cause.
            return first.Key.CompareTo(second.Key);
        }
        private static void LogInstanceNotFound()
        {
            Debug.LogError("SurfaceDetector instance not found. Please create it from [Tools->LorriNor->SmartFPController->Settings]");
        }
        public static bool TryLookupSurface30(RaycastHit hit, out string surfaceName)
        {
            surfaceName = ResolveSurfaceName(hit);
            return surfaceName != UNKNOWN;
        }
        [Serializable]
        private struct SData
        {
            public string surfaceName;

            public UnityEngine.Object targetObject;
            /// <summary>
            /// A missing target gives key 0, so such an entry can still be matched by any object
            /// whose hash is 0.
            /// </summary>
            public int TargetHash08()
            {
                if (!(this.targetObject != null))
                {
                    return 0;
                }
                return this.targetObject.GetHashCode();
            }
        }
        /// <summary>
        /// Immutable lookup record pairing a surface name with the hash of the object it was
        /// configured for.
        /// </summary>
        private struct SurfaceEntry
        {
            public readonly string Name;
            public readonly int Key;
            public SurfaceEntry(string Name, int Key)
            {
                this.Name = Name;
                this.Key = Key;
            }
        }

    }
}
