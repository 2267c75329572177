/*
 * Each frame, renders this object's camera with a replacement shader into an offscreen texture and
 * passes it to the sea's shared material as _DepTex.
 */
using UnityEngine;

public class CameraDepth : MonoBehaviour 
{
	private Camera cam;
	public Shader shader;
	public Renderer sea;

	public int depthSize = 1024;

	private RenderTexture RenderTextureDepth;

    private void Awake()
    {
        this.cam = base.GetComponent<Camera>();
        // Disabled so the camera renders only when Update calls RenderWithShader.
        this.cam.enabled = false;
        // Keeps screen aspect: 1024 wide at 1920x1080 gives floor(1024*1080/1920)=576.
        int a = Mathf.FloorToInt((float)this.depthSize * 1f * (float)Screen.height / (float)Screen.width);
        this.RenderTextureDepth = new RenderTexture(this.depthSize, a, 24, RenderTextureFormat.ARGB32);
        this.cam.targetTexture = this.RenderTextureDepth;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // An empty tag renders every object with the replacement shader.
        this.cam.RenderWithShader(this.shader, string.Empty);
        this.sea.sharedMaterial.SetTexture("_DepTex", this.RenderTextureDepth);
    }

}
