/*
 * Drives a full-screen image effect. Start finds the Quality Crush shader and builds a material
 * from it, Update pushes the resolution and color depth to that material every frame, and
 * OnRenderImage blits each rendered frame through it. The material exists from Start until
 * OnDestroy releases it.
 */
using UnityEngine;

public class Scr_QualityCrush : MonoBehaviour
{
	public Shader imageEffect;
	private Material m_mat;

	public Vector2 screenResolution = new Vector2(320.0f, 240.0f);

	public bool autoResolution = false;   
	public float colorResolution = 5.0f;

	void Start() {
		if (Shader.Find("Image Effects/Quality Crush") != null) { imageEffect = Shader.Find("Image Effects/Quality Crush"); } 
		else  { Debug.LogWarning("A shader is missing: Quality Crush could not be found in your shaders list. Are you sure it's still there?"); }
		m_mat = new Material(imageEffect);
	}

	void Update()
    {
		if (autoResolution) {
			m_mat.SetInt("_ResolutionX", Screen.width);
			m_mat.SetInt("_ResolutionY", Screen.height);
		} 
		else {	
			m_mat.SetInt("_ResolutionX", (int)screenResolution.x); 			// set horizontal resolution
			m_mat.SetInt("_ResolutionY", (int)screenResolution.y); 			// set vertical resolution
		}

        // Values of zero or below are sent as 1, so -3 becomes 1.
        m_mat.SetFloat("_Colors", (colorResolution <= 0.0f ? 1.0f : colorResolution)); // set color depth
	}

	void OnRenderImage(RenderTexture src, RenderTexture dest) { Graphics.Blit(src, dest, m_mat); }

	void OnDestroy() { Destroy(m_mat); }
}
