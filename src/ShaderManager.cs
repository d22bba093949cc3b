/*
 * Builds materials from the Unlit/Color shader, keyed by MaterialColor in a static dictionary, so
 * all callers asking for a colour share one instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One shared material per colour, made on first use.
/// </summary>
public static class ShaderManager
{
    public enum MaterialColor
    {
        Black
    }

    private static Color[] _colors = { Color.black };
    private static Dictionary<MaterialColor, Material> _materials = new Dictionary<MaterialColor, Material>();

    public static Material GetColorMaterial(MaterialColor mc)
    {
        Material m;
        if (!_materials.TryGetValue(mc, out m))
        {
            m = new Material(Shader.Find("Unlit/Color"));
            // _colors is indexed by enum value, one entry per MaterialColor.
            m.color = _colors[(int)mc];
            _materials.Add(mc, m);
        }
        return m;
    }
}
