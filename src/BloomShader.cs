/*
 * Copies each rendered camera image to the screen through bloomMaterial, as a full-screen post
 * effect.
 */
using UnityEngine;

public class BloomShader : MonoBehaviour {

  public Material bloomMaterial;
	void Start () {
	
	}

  void OnRenderImage(RenderTexture source, RenderTexture destination)
  {
    Graphics.Blit(source, destination, bloomMaterial);
  }

	void Update () {
	
	}
}
