/*
 * Describes a material by its kind and a few shader property values, so that materials with the
 * same settings map to the same cache entry. The constructor reads a kind-specific set of
 * properties into a dictionary, and ComputeHash then folds the kind and every property name and
 * value into one int. GetHashCode returns that int. Equals and the other comparison methods
 * compare only these ints, so two keys match exactly when their hashes match. Some comparison
 * methods also return true for a null or non-MaterialKey argument, and every int getter returns
 * the same stored hash.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialKey
{
    /// <summary>
    /// When obj is null or not a MaterialKey, the as cast yields null and the || short-circuits to
    /// true; otherwise only the two hashes are compared.
    /// </summary>
    public virtual bool IsEqualState(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    /// <summary>
    /// Returns the value fixed by ComputeHash in the constructor; properties is never changed
    /// afterwards, so the hash stays stable while the key sits in a dictionary.
    /// </summary>
    public override int GetHashCode()
    {
        return this.hash;
    }

    /// <summary>
    /// Like every int getter in this class, this returns the same stored hash whatever its name.
    /// </summary>
    public virtual int GetBaseHash()
    {
        return this.hash;
    }

    public virtual int GetPackedHash()
    {
        return this.hash;
    }

    public virtual int GetBucketHash()
    {
        return this.hash;
    }

    public virtual int GetMixHash()
    {
        return this.hash;
    }

    /// <summary>
    /// Unlike IsEqualState, this returns false for a null or non-MaterialKey argument, the same
    /// rule Equals uses.
    /// </summary>
    public virtual bool MatchesKey(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetKeyHash()
    {
        return this.hash;
    }

    public virtual bool IsSameKey(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetUnsignedHash()
    {
        return this.hash;
    }

    public virtual int GetStateHash()
    {
        return this.hash;
    }

    public virtual bool IsSameState(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetSealedHash()
    {
        return this.hash;
    }

    /// <summary>
    /// Null-accepting form: it returns true for a null or non-MaterialKey argument.
    /// </summary>
    public virtual bool MatchesKind(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetTagHash()
    {
        return this.hash;
    }

    public virtual int GetHeldHash()
    {
        return this.hash;
    }

    public virtual bool MatchesOther(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    /// <summary>
    /// Null-accepting form, like IsEqualState.
    /// </summary>
    public virtual bool IsMatchFor(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool MatchesState(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetRawHash()
    {
        return this.hash;
    }

    public virtual int GetSeedHash()
    {
        return this.hash;
    }

    public virtual bool IsEqualKind(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool IsSameAs(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool IsEquivalentTo(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool HasSameValues(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetFinalHash()
    {
        return this.hash;
    }

    public virtual int GetPrimedHash()
    {
        return this.hash;
    }

    public virtual int GetDigestHash()
    {
        return this.hash;
    }

    /// <summary>
    /// Null-accepting form: it compares hashes, not the property dictionaries, and returns true for
    /// null.
    /// </summary>
    public virtual bool IsSameProperties(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool MatchesProperties(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool IsEqualProperties(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetShortHash()
    {
        return this.hash;
    }

    public virtual int GetSignedHash()
    {
        return this.hash;
    }

    public virtual int GetLongHash()
    {
        return this.hash;
    }

    public virtual int GetFoldedHash()
    {
        return this.hash;
    }

    public virtual bool IsSameHash(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool MatchesTag(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetTokenHash()
    {
        return this.hash;
    }

    public virtual bool IsSameTag(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool MatchesSlot(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool IsEqualSlot(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual bool IsSameSlot(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    /// <summary>
    /// MaterialCache's Dictionary uses this together with GetHashCode. Because only the hashes are
    /// compared, keys built from different properties whose hashes collide count as equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetTrimmedHash()
    {
        return this.hash;
    }

    public virtual bool IsSameKind(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetNextHash()
    {
        return this.hash;
    }

    public virtual int GetWrappedHash()
    {
        return this.hash;
    }

    /// <summary>
    /// Null-accepting form, like IsEqualState.
    /// </summary>
    public virtual bool IsEqualHash(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other == null || (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetCachedHash()
    {
        return this.hash;
    }

    public virtual bool IsEqualTo(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    public virtual int GetSaltHash()
    {
        return this.hash;
    }

    public virtual int GetIndexHash()
    {
        return this.hash;
    }

    public virtual int GetSlotHash()
    {
        return this.hash;
    }

    /// <summary>
    /// Captures the material's settings according to kind. Colors are stored as boxed values, while
    /// each texture contributes only its GetHashCode value instead of the texture object.
    /// </summary>
    public MaterialKey(MaterialKind kind, Material material)
    {
        // Only the Paintable and Standard cases fill properties, and ComputeHash enumerates it
        // afterwards, so the constructor relies on kind being one of these two.
        switch (kind)
        {
            case MaterialKind.Paintable:
                {
                    this.properties = new Dictionary<string, object>();
                    // _SecondaryColor is always read, the textures only when set, and the emission
                    // color only when the shader has it, so a Paintable key holds between one and
                    // four entries.
                    this.properties.Add("_SecondaryColor", material.GetColor("_SecondaryColor"));
                    Texture texture = material.GetTexture("_MainTex");
                    // Unity's bool conversion of an Object is false for a null or destroyed
                    // texture. A missing texture therefore adds no entry, rather than a null value
                    // whose GetHashCode call in ComputeHash would throw.
                    if (texture)
                    {
                        this.properties.Add("_MainTex", texture.GetHashCode());
                    }
                    Texture texture2 = material.GetTexture("_Colormap");
                    if (texture2)
                    {
                        this.properties.Add("_Colormap", texture2.GetHashCode());
                    }
                    // The emission color is included only when the shader defines _EmissionColor,
                    // so materials without that property still get a key.
                    bool flag = material.HasProperty("_EmissionColor");
                    if (flag)
                    {
                        this.properties.Add("_EmissionColor", material.GetColor("_EmissionColor"));
                    }
                    break;
                }
            case MaterialKind.Standard:
                {
                    this.properties = new Dictionary<string, object>();
                    this.properties.Add("_Color", material.GetColor("_Color"));
                    Texture texture = material.GetTexture("_MainTex");
                    if (texture)
                    {
                        // The property is stored under the name MainTex here, unlike the Paintable
                        // case; names only feed the hash, so this choice only changes the
                        // resulting value.
                        this.properties.Add("MainTex", texture.GetHashCode());
                    }
                    break;
                }
        }
        // Kind must be set before ComputeHash runs, because ComputeHash seeds the hash with it.
        this.Kind = kind;
        this.ComputeHash();
    }

    /// <summary>
    /// Uses the same null-rejecting comparison as Equals.
    /// </summary>
    public virtual bool MatchesHash(object obj)
    {
        MaterialKey other = obj as MaterialKey;
        return other != null && (this.GetHashCode().Equals(other.GetHashCode()));
    }

    /// <summary>
    /// For each entry, computes hash = (hash*17 + nameHash)*17 + valueHash. For example, with a
    /// kind hash of 1 and one entry whose name and value hash to 2 and 3, the result is
    /// (1*17+2)*17+3 = 326. Earlier terms are multiplied again at each step, so entry order affects
    /// the result, and int overflow wraps in C#'s default unchecked context.
    /// </summary>
    private void ComputeHash()
    {
        this.hash = this.Kind.GetHashCode();
        foreach (KeyValuePair<string, object> keyValuePair in this.properties)
        {
            this.hash = this.hash * 17;
            this.hash += keyValuePair.Key.GetHashCode();
            this.hash = this.hash * 17;
            this.hash += keyValuePair.Value.GetHashCode();
        }
    }

    /// <summary>
    /// Set once in the constructor before hashing, and used as the hash seed.
    /// </summary>
    public readonly MaterialKind Kind;

    /// <summary>
    /// Maps property names to boxed Colors or texture hash ints; only ComputeHash reads it.
    /// </summary>
    private Dictionary<string, object> properties;

    /// <summary>
    /// Cached result of ComputeHash, returned by GetHashCode and every hash getter and compared by
    /// all equality methods.
    /// </summary>
    private int hash;
}
