using UnityEngine;

//Controls the color of game objects. The Arrow's color is changed when it is fired.
//Atached to the Arrow prefab's mesh.
public class ColorChanger : MonoBehaviour {
    public int materialIndex;
    public bool cachedMaterials = true; //false if the material is createed dynamically.
    public MeshRenderer[] meshRenderers;
    private Material _colorChangingMaterial;
    private Material _default;
    private Color _defaultColor;
    private Material[] _mats;

    public void Awake()
    {
        if (meshRenderers == null) { return; }
        if (meshRenderers.Length == 0) { return; }
        // Renderer.materials returns instances, so the default is a per-object copy of the
        // material.
        _colorChangingMaterial = meshRenderers[0].materials[materialIndex];
        _default = _colorChangingMaterial;
        // The non-cached reset always uses red, not the material's original colour.
        _defaultColor = Color.red;
    }

	private void SetMaterialColor(Material m){
		for (var i = 0; i < meshRenderers.Length; i++)
		{
			// The array is copied, edited and assigned back, because changing the returned array
			// alone does not update the renderer.
			_mats = meshRenderers[i].materials;
			// The parameter m is ignored; the current _colorChangingMaterial is applied instead.
			_mats[materialIndex] = _colorChangingMaterial;
			meshRenderers[i].materials = _mats;
		}
	}

    public void SetColorMaterial(ShaderManager.MaterialColor mc)
    {
		_colorChangingMaterial = ShaderManager.GetColorMaterial(mc);
		SetMaterialColor (_colorChangingMaterial);
    }

	public void SetDynamicColor (Color col){
		// This changes the shared material returned by ShaderManager, if one was set.
		_colorChangingMaterial.color = col;
	}

    //Reset back to original colour
    public void Reset()
    {
        if (meshRenderers == null) { return; }
        if (meshRenderers.Length == 0) { return; }
        if (cachedMaterials)
        {
            this._colorChangingMaterial = this._default;
			SetMaterialColor (_colorChangingMaterial);
        }
        else
        {
            _colorChangingMaterial.color = _defaultColor;
        }
    }
}
