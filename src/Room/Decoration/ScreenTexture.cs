/*
 * Puts a render texture on a screen mesh: Connect binds it as base and emission map tinted gray,
 * Disconnect clears both and blacks them out.
 */
using UnityEngine;

public class ScreenTexture : MonoBehaviour
{
 public RenderTexture RenderTexture;
 public MeshRenderer Screen;
 bool isInitialized;
 
 public void Init ()
 {
  RenderTexture = new RenderTexture (1024, 768, 16);
  isInitialized = true;
 }
 
 void Awake ()
 {
  // Skips creation when Init already ran, so an earlier Init call keeps its texture.
  if (!isInitialized) 
   Init ();
 }
 
 public void Disconnect ()
 {
  Screen.material.SetTexture ("_MainTex", null);
  Screen.material.SetTexture ("_EmissionMap", null);
  Screen.material.SetColor ("_Color", Color.black);
  Screen.material.SetColor ("_EmissionColor", Color.black);
 }
 
 public void Connect ()
 {
  Screen.material.SetTexture ("_MainTex", RenderTexture);
  Screen.material.SetTexture ("_EmissionMap", RenderTexture);
  Screen.material.SetColor ("_Color", Color.gray);
  Screen.material.SetColor ("_EmissionColor", Color.gray);
 }
}
