/*
 * Animates one color property of this object's material by sampling a gradient over a single timed
 * pass after each enable, multiplying the result by the material's starting color. Start picks the
 * material from the renderer (or the projector if there is no renderer) and caches the property id
 * and base color. OnEnable restarts the clock, and Update writes colors until the pass ends.
 */
using UnityEngine;

public class FPSShaderColorGradient : MonoBehaviour {

	public  string 		ShaderProperty      = "_TintColor";
	public  Gradient 	Color               = new Gradient();
	/// <summary>
	/// Length of one gradient pass in seconds.
	/// </summary>
	public  float 		TimeMultiplier      = 1f;
	public  int         MaterialID;
	private bool        canUpdate;
	private Material    Material;
	private int         _shaderPropertyId;
	private float       _timeOffset;
	private Color       DefColor;


	private void Start () {
        {
            var renderer = GetComponent<Renderer>();
            if (renderer != null)
            {
                // Renderer.materials returns per-renderer instances, so changes here do not alter
                // the shared asset.
                var materials = renderer.materials;
                if (MaterialID >= materials.Length)
                {
                    Debug.Log("ShaderColorGradient: Material ID more than shader materials count.");
                    enabled = false;
                    return;
                }
                Material = materials[MaterialID];
            }
            else
            {
                var projector = GetComponent<Projector>();
                var projMaterial = projector.material;
                // Copies the projector's material unless it is already an instance, so the shared
                // asset stays untouched.
                if (!projMaterial.name.EndsWith("(Instance)"))
                    Material = new Material(projMaterial) { name = projMaterial.name + " (Instance)" };
                else
                    Material = projMaterial;
                projector.material = Material;
            }
        }

		// Only logs the missing property; setup continues.
		if(!Material.HasProperty(ShaderProperty)){
			Debug.Log("ShaderColorGradient: Shader not have \"" + ShaderProperty + "\" property");
		}

		_shaderPropertyId = Shader.PropertyToID(ShaderProperty);

        DefColor = Material.GetColor(_shaderPropertyId);
	}

	private void OnEnable(){
		_timeOffset     = Time.time;

		canUpdate 	= true;
	}

	private void Update(){
		float t = Time.time - _timeOffset;
		
		if(canUpdate){
			// The gradient is sampled at elapsed time over pass length, e.g. TimeMultiplier 2 and
			// t 1 samples at 0.5.
			Color color = Color.Evaluate(t / TimeMultiplier);
			Material.SetColor(_shaderPropertyId, color * DefColor);
		}

		// Checked after writing, so the frame that crosses the end still writes one last color.
		if(t >= TimeMultiplier){
			canUpdate = false;
		}
	}
}
