/*
 * Pushes a rigidbody with random force and torque on a repeating timer, and on each collision
 * fades every mesh vertex colour toward a colour taken from the other object's material, or a
 * random one. Start paints all vertices white and launches the push coroutine. OnCollisionEnter
 * records each vertex's start colour, start time and fade duration, and Update lerps the colours
 * each frame until all of them reach the target.
 */
using UnityEngine;
using System.Collections;
public class SphereBounce : MonoBehaviour
{


	public float force;
	public float torque;
	public float interval;
	
	Rigidbody cachedRigidbody;
	Mesh cachedMesh;
	Color[] sourceColors;
	float[] startTimes;
	float[] randomValues;
	
	Color endColor;
	bool anyChange;
	WaitForSeconds _delay;

	public void Start()
	{
		cachedRigidbody = GetComponent<Rigidbody>();
		cachedMesh = GetComponent<MeshFilter>().mesh;
		sourceColors = new Color[cachedMesh.vertexCount];
		startTimes = new float[cachedMesh.vertexCount];
		randomValues = new float[cachedMesh.vertexCount];
		// The delay is fixed once, as interval plus up to 4 seconds, so each sphere keeps its own
		// push period.
		_delay = new WaitForSeconds(interval + Random.value * 4f);
		endColor = Color.white;
		anyChange = false;
		
		Vector3[] colorArray = cachedMesh.vertices;
		Color[] color = new Color[colorArray.Length];
		for (int i = 0; i < colorArray.Length; i++)
		color[i] = endColor;
		
		cachedMesh.colors = color;
		
		StartCoroutine(UpdateMaterials());
	}


	// UpdateMaterials
	IEnumerator UpdateMaterials()
	{
	while (true)
		{
		// The vertical force is a quarter of the horizontal one, and no force is applied along z.
		cachedRigidbody.AddForce(force * Random.value * ((Random.value > 0.5) ? -1 : 1), force * Random.value * ((Random.value > 0.5) ? -1 : 1) / 4f, 0f, ForceMode.Force);
		
		cachedRigidbody.AddTorque(torque * Random.value * ((Random.value > 0.5) ? -1 : 1), torque * Random.value, torque * Random.value * ((Random.value > 0.5) ? -1 : 1), ForceMode.VelocityChange);
		
		yield return _delay;
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
	Material material = collision.gameObject.GetComponent<Renderer>().sharedMaterial;

		bool flag = true;
		
		if (material.HasProperty("_GlowColor"))
		{
		endColor = material.GetColor("_GlowColor");

			
			// A black glow colour counts as none, so a random opaque colour is used instead.
			flag = (this.endColor == Color.black);
		}
		
		if (flag)
		{
		endColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
		}
		
		for (int i = 0; i < startTimes.Length; i++)
		{
		sourceColors[i] = cachedMesh.colors[i];
		startTimes[i] = Time.time;
		// Each vertex fades over 0.35 to 1 second, so with 0.5 it is halfway there after 0.25
		// seconds.
		randomValues[i] = Random.Range(0.35f, 1f);

		}
		
		anyChange = true;
	}
	
	private void UpdateColors()
	{
	if (!anyChange)
			return;
		
		bool flag = false;
		Vector3[] colorArray = cachedMesh.vertices;
		Color[] color = new Color[colorArray.Length];
		for (int i = 0; i < colorArray.Length; i++)
		{
		color[i] = Color.Lerp(sourceColors[i], endColor, (Time.time - startTimes[i]) / randomValues[i]);
			
			if ((color[i] != endColor) && (!flag))
				flag = true;
		}
		
		cachedMesh.colors = color;
		// Lerp clamps t at 1, so every vertex equals endColor once its duration has passed, and
		// updates then stop.
		anyChange = flag;
	}

	public void Update()
	{
		UpdateColors();
	}
}
