/*
 * Base behaviour for objects that react to gaze. Hover and UnHover switch a highlight particle
 * system through SetHighlight, which does nothing when the requested state already matches
 * _highlighted. Select and Selectable are defaults for subclasses to override.
 */
using UnityEngine;

public class HoverableObject : MonoBehaviour
{
	public virtual void Hover()
	{
		SetHighlight(true);
	}

	public virtual void UnHover()
	{
		SetHighlight(false);
	}

	public virtual void Select()
	{
	}

    public ParticleSystem highlightParticles;

    public virtual void SetHighlight(bool highlight)
    {
        if (highlight == _highlighted)
        {
            return;
        }

        if (highlight)
        {
            highlightParticles.gameObject.SetActive(true);
            highlightParticles.enableEmission = true;
            highlightParticles.Play();
        }
        else
        {
            highlightParticles.gameObject.SetActive(false);
        }


        _highlighted = highlight;
    }

    public virtual void ResetHighlight()
    {
        // Outside the build phase, ResetHighlight returns before clearing _highlighted, so the
        // flag keeps its value.
        if (GameManager.phase != GameManager.GamePhase.Build) return;
        {
            highlightParticles.gameObject.SetActive(false);
        }

        _highlighted = false;
    }

    protected bool _highlighted;

    public virtual bool Selectable()
    {
        return true;
    }
}
