/*
 * Extension methods on RaycastHit, Material and Texture that find out what a ray hit. The
 * surface-name calls forward to SurfaceDetector. GetMaterial and GetTerrainTexture work out their
 * result here: a mesh hit gives a renderer material, chosen per sub-mesh on concave mesh
 * colliders, and a terrain hit gives the splat texture that dominates at the hit point. Each Try
 * method reports whether its result is non-null.
 */
using UnityEngine;

public static class SurfaceExtensions
{
    public static string GetSurface(this RaycastHit hit)
    {
        return SmartFPController.SurfaceDetector.ResolveSurfaceName(hit);
    }
    public static string GetSurface(this Material material)
    {
        return SmartFPController.SurfaceDetector.ResolveSurfaceName(material);
    }
    public static string GetSurface(this Texture texture)
    {
        return SmartFPController.SurfaceDetector.ResolveSurfaceName(texture);
    }
    /// <summary>
    /// The Try forms pass the out value straight through from SurfaceDetector, so its rules decide
    /// what happens on failure.
    /// </summary>
    public static bool TryGetSurface(this RaycastHit hit, out string surfaceName)
    {
        return SmartFPController.SurfaceDetector.TryLookupSurface30(hit, out surfaceName);
    }
    public static bool TryGetSurface(this Material material, out string surfaceName)
    {
        return SmartFPController.SurfaceDetector.TryLookupSurface29(material, out surfaceName);
    }
    public static bool TryGetSurface(this Texture texture, out string surfaceName)
    {
        return SmartFPController.SurfaceDetector.TryLookupSurface1(texture, out surfaceName);
    }
    public static Material GetMaterial(this RaycastHit hit)
    {
        // Missing colliders and triggers return null, and terrain hits are left to
        // GetTerrainTexture.
        if (hit.collider == null || hit.collider.isTrigger
            || hit.collider is TerrainCollider)
        { return null; }
        Renderer renderer = hit.collider.GetComponent<Renderer>();
        if (renderer == null)
        { return null; }
        // Non-mesh and convex mesh colliders use the renderer's first shared material; only the
        // concave case walks the sub-meshes below.
        MeshCollider meshCollider = hit.collider as MeshCollider;
        if (meshCollider == null || meshCollider.convex)
        { return renderer.sharedMaterial; }
        Mesh mesh = meshCollider.sharedMesh;
        // The triangle index times 3 is an offset into all sub-meshes' index lists laid end to
        // end, and each pass subtracts one sub-mesh's count until the offset fits. For example,
        // with sub-mesh 0 holding 30 indices and triangleIndex 12, the offset is 36 ≥ 30, so 6
        // remains and sub-mesh 1's material is returned.
        int triangleIndex_multiplied_by_3 = hit.triangleIndex * 3;
        for (int subMeshIndex = 0; subMeshIndex < mesh.subMeshCount; subMeshIndex++)
        {
            int trianglesInSubMesh = mesh.GetTriangles(subMeshIndex).Length;
            if (triangleIndex_multiplied_by_3 < trianglesInSubMesh)
            { return renderer.sharedMaterials[subMeshIndex]; }
            triangleIndex_multiplied_by_3 -= trianglesInSubMesh;
        }
        return null;
    }
    public static Texture GetTerrainTexture(this RaycastHit hit)
    {
        if (hit.collider == null || hit.collider.isTrigger)
        { return null; }

        TerrainCollider terrainCollider = hit.collider as TerrainCollider;
        if (terrainCollider == null || terrainCollider.terrainData == null)
        { return null; }

        TerrainData terrainData = terrainCollider.terrainData;
        Vector3 terrainPosition = hit.transform.position;

        // The hit's offset from the terrain origin, divided by the terrain size and multiplied by
        // the alphamap resolution, gives the cell, clamped to the last index. With size 100 and
        // width 512, an offset of 100 rounds to 512 and becomes 511.
        int posX = Mathf.Min(Mathf.RoundToInt((hit.point.x - terrainPosition.x) / terrainData.size.x * terrainData.alphamapWidth), terrainData.alphamapWidth - 1);
        int posZ = Mathf.Min(Mathf.RoundToInt((hit.point.z - terrainPosition.z) / terrainData.size.z * terrainData.alphamapHeight), terrainData.alphamapHeight - 1);
        float[,,] alphaMap = terrainData.GetAlphamaps(posX, posZ, 1, 1);

        SplatPrototype[] splatProtoType = terrainData.splatPrototypes;
        // The first layer weighted above 0.5 wins, so a point blended evenly between layers
        // returns null.
        for (int i = 0; i < splatProtoType.Length; i++)
        {
            if (alphaMap[0, 0, i] > 0.5f)
            { return splatProtoType[i].texture; }
        }

        return null;
    }
    public static bool TryGetMaterial(this RaycastHit hit, out Material material)
    {
        material = GetMaterial(hit);
        return (material != null);
    }
    public static bool TryGetTerrainTexture(this RaycastHit hit, out Texture texture)
    {
        texture = GetTerrainTexture(hit);
        return (texture != null);
    }
}
