/*
 * Holds player settings behind one lazily created shared instance: the paint shader choice and
 * mesh combining live in plain PlayerPrefs, and the ads flag in EncryptedPlayerPrefs.
 * GetPrimaryShader looks up a shader by the index from GetPaintableIndex, which falls back to a
 * graphics-tier default and resets stored indexes at or past the list end to zero. Each setter
 * saves right away.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class GameSettings2
{
	private static GameSettings2 instance;

	public static GameSettings2 Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameSettings2();
			}
			return instance;
		}
	}

	public Shader GetPrimaryShader()
	{
		int paintableIndex = GetPaintableIndex();
		return Shader.Find(shaderNames[paintableIndex]);
	}

	private int GetDefaultShaderIndex()
	{
		// Tier1 hardware defaults to the second shader name (index 1), and other tiers default to
		// index 0.
		if (Graphics.activeTier == GraphicsTier.Tier1)
		{
			return 1;
		}
		return 0;
	}

	private List<string> shaderNames = new List<string>
	{
		"Custom/SecondaryTexture",
		"Custom/MobileSecondaryTexture"
	};

	public void SetAdsEnabled(bool enabled)
	{
		EncryptedPlayerPrefs.SetEncryptedIntValue("ads", enabled ? 1 : 0);
		EncryptedPlayerPrefs.FlushPlayerPrefs();
	}

	public bool IsMeshCombineEnabled()
	{
		return PlayerPrefs.GetInt("meshcombine", 1) == 1;
	}

	public void SetMeshCombineEnabled(bool enabled)
	{
		PlayerPrefs.SetInt("meshcombine", (enabled ? 1 : 0));
		PlayerPrefs.Save();
	}

	public int GetPaintableIndex()
	{
		int num = PlayerPrefs.GetInt("paintable_shader", GetDefaultShaderIndex());
		if (num >= shaderNames.Count)
		{
			num = 0;
		}
		return num;
	}

	public bool IsAdsEnabled()
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault("ads", 1) == 1;
	}

	public void SetPaintShaderIndex(int index)
	{
		// An index past the list is ignored, and the stored value stays unchanged.
		if (index >= shaderNames.Count)
		{
			return;
		}
		PlayerPrefs.SetInt("paintable_shader", index);
		PlayerPrefs.Save();
	}
}
