/*
 * Shows a boolean signal as emission colour on a mesh. Awake runs Init, which makes
 * OnSignalReceived the receiver's handler and enables the material's _EMISSION keyword, and each
 * received value then goes to IsLit. Setting IsLit swaps in a material whose _EmissionColor is
 * OnEmission or OffEmission, registered through MaterialCache.
 */
using UnityEngine;
using System;

public class StrobeLight : MonoBehaviour
{
	public MultiSignalReceiver SignalReceiver;
	public MeshRenderer MeshRenderer;
	public Color OffEmission = Color.black;
	public Color OnEmission = Color.white;

	bool isActive = false;
	bool _isInit = false;

	/// <summary>
	/// Runs Init once on load, so signals reach IsLit from then on.
	/// </summary>
	public void Awake()
	{
		if (!_isInit)
			Init();
	}

	public void OnSignalReceived(bool value, System.Guid author)
	{
		IsLit = value;
	}

	public void InitIfNotReadyC()
	{
		if (!_isInit)
			Init();
	}

	public void LatchLitFromSignalB(bool value, System.Guid author)
	{
		IsLit = value;
	}

	public void InitIfNotReadyA()
	{
		if (!_isInit)
			Init();
	}

	public void InitIfNotReadyB()
	{
		if (!_isInit)
			Init();
	}

	public void LatchLitFromSignalA(bool value, System.Guid author)
	{
		IsLit = value;
	}

	public void InitIfNotReadyD()
	{
		if (!_isInit)
			Init();
	}

	/// <summary>
	/// Enables _EMISSION before any IsLit change, so the materials SetEmission later copies start
	/// with the keyword enabled.
	/// </summary>
	public void Init()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = OnSignalReceived;
		Debug.Log("shaderkeywords: " + MeshRenderer.material.shaderKeywords);
		MeshRenderer.material.EnableKeyword("_EMISSION");
	}

	public bool IsLit
	{
		get { return isActive; }
		// Has no change check, so every assignment, including a repeat of the same value, builds
		// and caches a new material.
		set
		{
			SetEmission(value ? OnEmission : OffEmission);
			isActive = value;
		}
	}

	/// <summary>
	/// Copies the current material and sets the emission colour on the copy. It then registers the
	/// copy in MaterialCache under a Paintable key built from it, and assigns back whatever the
	/// cache returns for that key.
	/// </summary>
	private void SetEmission(Color color)
	{
		Material mat = new Material(MeshRenderer.material);
		mat.SetColor("_EmissionColor", color);
		MaterialKey hash = new MaterialKey (MaterialKind.Paintable, mat);
		MaterialCache.Instance.CacheMaterial(hash, mat);
		MeshRenderer.material = MaterialCache.Instance.GetMaterial(hash);
	}

	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagA() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagB() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagC() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagE() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagD() { return isActive; }
}
