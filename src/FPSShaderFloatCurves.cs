/*
 * Animates one float shader property along a curve each time the component is enabled. Start picks
 * the material, either the Renderer's entry at MaterialID or the Projector's material cloned as an
 * "(Instance)" copy unless it already is one, and caches the property ID. OnEnable records the
 * start time, and Update samples the curve across GraphTimeMultiplier seconds, scaled by
 * GraphScaleMultiplier.
 */
using UnityEngine;

public class FPSShaderFloatCurves : MonoBehaviour
{
    public string ShaderProperty = "_BumpAmt";
    public int MaterialID;

    public AnimationCurve FloatPropertyCurve = AnimationCurve.EaseInOut(0, 0, 1, 1f);

    public float GraphTimeMultiplier = 1, GraphScaleMultiplier = 1;

    bool Internal_IsAnimating;

    Material Internal_Material;
    int Internal_ShaderProperty;
    float Internal_StartTime;

	private void Start()
	{
		Renderer component = base.GetComponent<Renderer>();
		if (component != null)
		{
			Material[] materials = component.materials;
			// An out-of-range index disables the component, so Update never runs against an unset
			// material.
			if (this.MaterialID >= materials.Length)
			{
				UnityEngine.Debug.Log("ShaderColorGradient: Material ID more than shader materials count.");
				enabled = false;
				return;
			}
			this.Internal_Material = materials[this.MaterialID];
		}
		else
		{
			Projector component2 = base.GetComponent<Projector>();
			Material material = component2.material;
			if (!material.name.EndsWith("(Instance)"))
			{
				this.Internal_Material = new Material(material)
				{
					name = material.name + " (Instance)"
				};
			}
			else
			{
				this.Internal_Material = material;
			}
			component2.material = this.Internal_Material;
		}
		bool flag = this.Internal_Material.HasProperty(this.ShaderProperty);
		bool flag2 = !flag;
		if (flag2)
		{
			UnityEngine.Debug.Log("ShaderColorGradient: Shader not have \"" + this.ShaderProperty + "\" property");
		}
		this.Internal_ShaderProperty = Shader.PropertyToID(this.ShaderProperty);
	}

	private void Update()
	{
		float num = UnityEngine.Time.time - this.Internal_StartTime;
		if (this.Internal_IsAnimating)
		{
			// Elapsed time is divided by GraphTimeMultiplier: with a value of 2 and 1 second
			// elapsed, the curve is read at 0.5.
			float num2 = this.FloatPropertyCurve.Evaluate(num / this.GraphTimeMultiplier) * this.GraphScaleMultiplier;
			this.Internal_Material.SetFloat(this.Internal_ShaderProperty, num2);
		}
		// The frame that reaches the duration still writes its value before animating stops.
		if (num >= this.GraphTimeMultiplier)
		{
			this.Internal_IsAnimating = false;
		}
	}

	private void OnEnable()
	{
		this.Internal_StartTime = UnityEngine.Time.time;
		this.Internal_IsAnimating = true;
	}
}
