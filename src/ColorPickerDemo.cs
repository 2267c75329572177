/*
 * Paints every vertex of the target mesh one colour, slowly rocks it, and lets a colour picker
 * change that colour. Awake applies the stored colour, wires the button and caches the transform.
 * Each click handler opens the picker with the current colour, passing SetMeshVertexColor for both
 * colour callbacks and a closure that restores the colour held before opening.
 */
using UnityEngine;

[AddComponentMenu("SampleStudios/ColorPicker/Demo_000")]
public class ColorPickerDemo : MonoBehaviour
{
	public MeshFilter TargetMeshFilter;

	private Color32 _vertexColor = (Color32)Color.white;

	private Transform _meshTransform;
	public UnityEngine.UI.Button btnSelectColor;


	public void Awake()
	{
		this.SetMeshVertexColor(this._vertexColor);

		this.btnSelectColor.onClick.AddListener(this.btnSelectColor_Click);

		this._meshTransform = this.TargetMeshFilter.transform;
	}

	public void Update()
	{
		// Sin(Time.time) yields an angle between -1 and 1 per frame, so the spin direction swings
		// back and forth.
		this._meshTransform.Rotate(0F, Mathf.Sin(Time.time), 0F);
	}

	public void SetMeshVertexColor(Color32 color)
	{
		this._vertexColor = color;

		Mesh _mesh = this.TargetMeshFilter.sharedMesh;
		this.TargetMeshFilter.sharedMesh = null;

		Color32[] colors = _mesh.colors32;
		// A mesh without vertex colours returns an empty array, so one sized to the vertex count
		// is made, e.g. 24 vertices gives 24 entries.
		if ( colors.Length < 1 ) 
		{
			colors = new Color32[_mesh.vertices.Length];
		}

		for ( int i = 0; i < colors.Length ; i++ )
		{
			colors[i] = color;
		}

		//commite changes
		_mesh.colors32 = colors;
		this.TargetMeshFilter.sharedMesh = _mesh;
	}



	//UI_Controls

	public void btnSelectColor_Click()
	{
		// Captured first because picker callbacks overwrite _vertexColor while open, and the last
		// closure needs the prior value to undo them.
		Color32 originalColor = this._vertexColor;
		SixThreeZero.UI.UI_ColorPicker.Display(this._vertexColor, false , false, this.SetMeshVertexColor   ,  this.SetMeshVertexColor ,  ()=>{this.SetMeshVertexColor(originalColor);} );
	}

	public void btnSelectColorWChart_Click()
	{
		Color32 originalColor = this._vertexColor;
		SixThreeZero.UI.UI_ColorPicker.Display(this._vertexColor,true, false ,  this.SetMeshVertexColor, this.SetMeshVertexColor ,()=>{this.SetMeshVertexColor(originalColor);}  );
	}

	public void btnSelectColorWChatAndHistory_Click()
	{
		Color32 originalColor = this._vertexColor;
		SixThreeZero.UI.UI_ColorPicker.Display(this._vertexColor,  true, true, this.SetMeshVertexColor, this.SetMeshVertexColor ,()=>{this.SetMeshVertexColor(originalColor);} );
	}

}
