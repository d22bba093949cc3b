using UnityEngine;

/// <summary>
/// A turret heat meter; its renderer shows the beam's heat colour.
/// </summary>
public class HeatMeter : MonoBehaviour
{
    public void SetColor(Color col)
    {
        GetComponent<Renderer>().material.color = col;
    }
}
