/*
 * Recolours each listed renderer with a copied material that keeps its alpha, then assigns the
 * material the cache returns for that key.
 */
using UnityEngine;
	
public class StandardPainter : MonoBehaviour{

	public System.Collections.Generic.List<Renderer> Renderers;


	public void Paint(Color _color)
	{
		Color origColor;

		foreach (Renderer renderer in Renderers)
		{
			Material material = new Material (renderer.material);

			origColor = material.color;
			// Keeps each renderer's own transparency.
			_color.a = origColor.a;

			material.color = _color;

			MaterialKey key = new MaterialKey(MaterialKind.Standard, material);
			MaterialCache.Instance.CacheMaterial(key, material);
			renderer.material = MaterialCache.Instance.GetMaterial(key);

		}//end of for-loop statement

	}//end of Paint

}
