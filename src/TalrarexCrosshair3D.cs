/**
 * Control the corssairs for each eye; DynamicObjects tracks a specific
 * layer. Dynamic means there are different interactions that can take place
 * with seelcted objects.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A 3D gaze crosshair driven mostly through static methods. Awake stores one instance in
/// _singleton, and that instance supplies the renderer and settings the static methods act on. Most
/// of the static fields are shared across all calls. Each frame, LateUpdate positions the crosshair
/// from the left eye in one of four modes and reports gaze targets to GUIManager and VRInputModule.
/// </summary>
public class TalrarexCrosshair3D : MonoBehaviour
{
    /// <summary>
    /// Dynamic and HiddenGaze place the crosshair on the first surface hit, with the renderer off
    /// in HiddenGaze. DynamicObjects never moves the crosshair and hides it when the hit is off
    /// objectLayer. FixedDepth keeps it fixedDepth units in front of the eye.
    /// </summary>
    public enum CrosshairMode
    {
        Dynamic,
        DynamicObjects,
        FixedDepth,
        HiddenGaze
    }

    /// <summary>
    /// DynamicObjects mode compares this layer index with the layer of the hit transform.
    /// </summary>
    public int objectLayer = 8;

    /// <summary>
    /// The crosshair is pulled back this far toward the eye from a hit point. For example, a hit 10
    /// units away puts the crosshair at 9.9 units.
    /// </summary>
    public float offsetFromObjects = 0.1f;
    public float fixedDepth = 3f;

    public CrosshairMode mode;

    private Transform thisTransform;
    private Material crosshairMaterial;

    private static GameObject _gunTarget;
    private static GunTarget _gt;

    /// <summary>
    /// This is the maximum ray length for every raycast here except CastFromReticle, which has no
    /// limit. Awake sets it to 2500.
    /// </summary>
    private static float _dist;

    private static int _layerMask;
    private static int _uiLayerMask;

    /// <summary>
    /// SafetyCheck uses this mask, which covers the HoloTriggerPlane and UI layers.
    /// </summary>
    private static int _safetyMask;

    private Color _startColor;
    /// <summary>
    /// This is white with zero alpha. Fading to it makes the crosshair invisible, and Hide and
    /// Disable set it directly.
    /// </summary>
    private Color _fadeColor;

    private Tweener _tween;

    private Vector3 _startScale;

    /// <summary>
    /// Records the last fade that was started, so repeated FadeOut or FadeIn calls return without
    /// restarting the tween. Hide and Show reset it to Done.
    /// </summary>
    public enum FadeState { Done, FadeIn, FadeOut };

    /// <summary>
    /// SetReticle treats an index into reticleMaterials as one of these values, so the materials
    /// must be ordered Rocket, Missile, Gun, _3Dsolid.
    /// </summary>
    public enum ReticleType { Rocket, Missile, Gun, _3Dsolid }

    private static bool _hidden;
    private static bool _enabled;

    private static bool _close;

    private static bool _safety;

    private FadeState _fadeState;

    public static TalrarexCrosshair3D _singleton;

    public Material[] reticleMaterials;

    /// <summary>
    /// Starts at 0, which is Rocket. It is compared against Gun to decide whether the ammo counter
    /// is refreshed or shown.
    /// </summary>
    private static int _curReticle;

    private static TextMesh _ammoCounter;

    /// <summary>
    /// These are shared by all of LateUpdate's branches. Being static, they keep the last raycast
    /// result until the next one.
    /// </summary>
    private static Ray ray;
    private static RaycastHit hit;
    private static GameObject hitObject;

    void Awake()
    {
        _curReticle = 0;

        _singleton = this;
        _safety = false;

        // This is the scale set in the scene, which SetCloseMode restores when close mode ends.
        _startScale = gameObject.transform.localScale;
        // Show, Enable and FadeIn all return the crosshair to this colour.
        _startColor = Color.white;
        _fadeColor = _startColor;
        _fadeColor.a = 0f;

        _hidden = false;
        _enabled = true;
        _close = false;

        _dist = 2500f;

        // Requires an object named "TalrarexCrosshair2D", or Awake throws. _gt may still be null if
        // that object lacks a GunTarget.
        _gunTarget = GameObject.Find("TalrarexCrosshair2D");
        _gt = _gunTarget.GetComponent<GunTarget>();

        // Awake needs a direct child named AmmoCounter that has a TextMesh, and throws if there is
        // none.
        _ammoCounter = transform.FindChild("AmmoCounter").GetComponent<TextMesh>();

        _layerMask = 1 << LayerMask.NameToLayer("Grabber");
        _layerMask |= 1 << LayerMask.NameToLayer("Missile");
        _layerMask |= 1 << LayerMask.NameToLayer("NoWallMissile");
        _layerMask |= 1 << LayerMask.NameToLayer("VolumeExplosion");
        _layerMask |= 1 << LayerMask.NameToLayer("HUDPlane");
        _layerMask |= 1 << LayerMask.NameToLayer("HoloTriggerPlane");
        // Inverting the mask turns the list into an exclusion. Gameplay rays pass through the six
        // listed layers and can hit any other layer.
        _layerMask = ~_layerMask;

        // GUITrace uses this mask, so it hits only the UI layer.
        _uiLayerMask = 1 << LayerMask.NameToLayer("UI");

        _safetyMask = 1 << LayerMask.NameToLayer("HoloTriggerPlane");
        _safetyMask |= 1 << LayerMask.NameToLayer("UI");

        thisTransform = transform;
        // Reading Renderer.material gives this object its own material copy, which OnDestroy
        // destroys.
        crosshairMaterial = GetComponent<Renderer>().material;

        Application.targetFrameRate = 60;
    }

    void OnDestroy()
    {
        if (crosshairMaterial != null)
            Destroy(crosshairMaterial);
    }

    /// <summary>
    /// These are refreshed from the left eye on each LateUpdate that is not hidden, so the last
    /// values persist while the crosshair is hidden.
    /// </summary>
    private static Vector3 cameraPosition = Vector3.zero;
    private static Vector3 cameraForward = Vector3.forward;

    /// <summary>
    /// Updates the position and rotation of the object the crosshair script is
    /// placed one.
    /// </summary>
    void LateUpdate()
    {
        // While hidden, the crosshair stays where it was and no hover or UI target is reported.
        if (_hidden) return;

        // With the gun reticle, the counters are not refreshed here. Other reticles copy
        // PlayerManager's count into both the 3D TextMesh and the 2D GunTarget.
        if (_curReticle != (int)ReticleType.Gun)
        {
            _ammoCounter.text = PlayerManager.GetAmmoCount().ToString();
            if (_gt != null)
                _gt.SetAmmo(PlayerManager.GetAmmoCount());
        }

        cameraForward = CardboardCameraBody.leftEyePos.forward;
        cameraPosition = CardboardCameraBody.leftEyePos.position;

        // The renderers are switched on here, and the branches that hide the crosshair switch them
        // off again, so a hidden state from an earlier frame does not carry over.
        RendererEnable(true);
        switch (mode)
        {
            // HiddenGaze runs the same tests as Dynamic, with the renderer off and without the
            // _enabled and GUI-tag checks. It reports hovers only during the gameplay build phase.
            case CrosshairMode.HiddenGaze:

                RendererEnable(false);

                ray = new Ray(cameraPosition, cameraForward);
                // While the game is paused, only the UI layer is traced and the method returns
                // before the gameplay raycast, so hover state stays as it was.
                if (GameManager.paused)
                {
                    RaycastHit guiHit;
                    if (GUITrace(cameraPosition, cameraForward, out guiHit))
                    {
                        thisTransform.position = guiHit.point + -cameraForward * offsetFromObjects;
                        thisTransform.forward = -cameraForward;

                        VRInputModule.SetTargetObject(guiHit.collider.gameObject);
                    }
                    else
                    {
                        VRInputModule.SetTargetObject(null);
                    }

                    return;
                }

                if (Physics.Raycast(ray, out hit, _dist, _layerMask))
                {
                    thisTransform.position = hit.point + -cameraForward * offsetFromObjects;
                    thisTransform.forward = -cameraForward;

                    hitObject = hit.collider.gameObject;

                    if (GameManager.mode == GameManager.GameMode.Gameplay
                        && GameManager.phase == GameManager.GamePhase.Build)
                    {
                        if (hitObject.CompareTag("Active"))
                        {
                            GUIManager.HoverOnObject(hit.collider.gameObject);
                        }
                        else
                        {
                            GUIManager.HoverOnObject(null);
                        }
                    }
                }
                else if (GameManager.mode == GameManager.GameMode.Gameplay
                    && GameManager.phase == GameManager.GamePhase.Build)
                {
                    GUIManager.HoverOnObject(null);
                }

                break;
            case CrosshairMode.Dynamic:
                ray = new Ray(cameraPosition, cameraForward);

                if (GameManager.paused)
                {
                    RaycastHit guiHit;
                    if (GUITrace(cameraPosition, cameraForward, out guiHit))
                    {
                        thisTransform.position = guiHit.point + -cameraForward * offsetFromObjects;
                        thisTransform.forward = -cameraForward;

                        VRInputModule.SetTargetObject(guiHit.collider.gameObject);
                    }
                    else
                    {
                        VRInputModule.SetTargetObject(null);
                    }

                    return;
                }

                if (Physics.Raycast(ray, out hit, _dist, _layerMask))
                {
                    thisTransform.position = hit.point + -cameraForward * offsetFromObjects;
                    thisTransform.forward = -cameraForward;

                    hitObject = hit.collider.gameObject;
                    
                    // With _enabled false, the crosshair still follows the gaze but reports only
                    // UI-layer hits to VRInputModule, and hover state is left as it was.
                    if (!_enabled)
                    {
                        RaycastHit guiHit;
                        GameObject guiObject = null;
                        if (GUITrace(cameraPosition, cameraForward, out guiHit))
                        {
                            guiObject = guiHit.collider.gameObject;
                        }
                        
                        VRInputModule.SetTargetObject(guiObject);
                        return;
                    }
                                        
                    if (hitObject.CompareTag("Active"))
                    {
                        GUIManager.HoverOnObject(hit.collider.gameObject);
                    }
                    else
                    {
                        GUIManager.HoverOnObject(null);
                    }

                    // Only GUI-tagged hits from the gameplay raycast become VRInputModule targets,
                    // and any other hit clears the target.
                    if (hitObject.CompareTag("GUI"))
                    {
                        VRInputModule.SetTargetObject(hit.collider.gameObject);
                    }
                    else
                    {
                        VRInputModule.SetTargetObject(null);
                    }
                }
                else
                {
                    // When nothing is hit within _dist, the UI target is cleared, a fade-out
                    // starts and all hover states reset. The crosshair keeps its last position.
                    VRInputModule.SetTargetObject(null);
                    FadeOut();
                    GUIManager.ResetHoverstates();
                }

                break;
            case CrosshairMode.DynamicObjects:
                ray = new Ray(cameraPosition, cameraForward);
                if (Physics.Raycast(ray, out hit, _dist, _layerMask))
                {
                    // hit.transform is the Rigidbody's transform when the collider has one, so the
                    // layer tested here can differ from the collider's own layer. The tags are
                    // read from the collider.
                    if (hit.transform.gameObject.layer != objectLayer)
                    {
                        RendererEnable(false);
                    }
                    else
                    {
                        if (hit.collider.gameObject.CompareTag("Active"))
                        {
                            GUIManager.HoverOnObject(hit.collider.gameObject);
                        }
                        else
                        {
                            GUIManager.HoverOnObject(null);
                        }

                        if (hit.collider.gameObject.CompareTag("GUI"))
                        {
                            VRInputModule.SetTargetObject(hit.collider.gameObject);
                        }
                        else
                        {
                            VRInputModule.SetTargetObject(null);
                        }
                    }
                }
                else
                {
                    VRInputModule.SetTargetObject(null);
                    FadeOut();
                    GUIManager.ResetHoverstates();
                }
                break;
            case CrosshairMode.FixedDepth:
                // For example, a fixedDepth of 3 puts the crosshair 3 units along the left eye's
                // forward, whatever the ray hits. This mode reports no hover.
                thisTransform.position = cameraPosition + cameraForward * fixedDepth;
                thisTransform.forward = -cameraForward;

                ray = new Ray(cameraPosition, cameraForward);
                if (Physics.Raycast(ray, out hit, _dist, _layerMask))
                {
                    if (hit.collider.gameObject.CompareTag("GUI"))
                    {
                        VRInputModule.SetTargetObject(hit.collider.gameObject);
                    }
                    else
                    {
                        VRInputModule.SetTargetObject(null);
                    }
                }
                else
                {
                    VRInputModule.SetTargetObject(null);
                }
                break;
        }
    }

    public static void FadeOut()
    {
        Debug.Log("FADE OUT.");
        // Repeated calls while already fading out return at once, and a crosshair that is already
        // transparent is not faded. Otherwise any running tween is killed first, so only one tween
        // drives the colour.
        if (_singleton._fadeState == FadeState.FadeOut)
            return;

        if (_singleton.GetComponent<Renderer>().material.color.a <= 0f)
            return;
        
        if (_singleton._tween != null) _singleton._tween.Kill();

        // The whole colour is tweened to _fadeColor over 0.15 s, reading and writing the
        // renderer's material on each step.
        _singleton._tween = DOTween.To(
                 () => { return _singleton.GetComponent<Renderer>().material.color; },
                 x => { _singleton.GetComponent<Renderer>().material.color = x; },
                 _singleton._fadeColor, 0.15f);

        _singleton._fadeState = FadeState.FadeOut;
    }

    public static void FadeIn()
    {
        Debug.Log("FADE IN.");
        if (_singleton._fadeState == FadeState.FadeIn)
            return;

        // FadeIn only starts from a fully transparent crosshair. For example, if it is called mid
        // fade-out at alpha 0.5, it returns and the fade-out runs to completion.
        if (_singleton.GetComponent<Renderer>().material.color.a > 0f)
            return;
        
        if (_singleton._tween != null) _singleton._tween.Kill();

        _singleton._tween = DOTween.To(
                 () => { return _singleton.GetComponent<Renderer>().material.color; },
                 x => { _singleton.GetComponent<Renderer>().material.color = x; },
                 _singleton._startColor, 0.15f);

        _singleton._fadeState = FadeState.FadeIn;
    }

    public static Vector3 GetTargetPoint()
    {
        // Returns the crosshair's own position, which LateUpdate keeps on the hit surface or at
        // fixedDepth.
        return _singleton.transform.position;
    }

    public static Vector3 GetReticlePoint()
    {
        // In HiddenGaze the crosshair is not drawn, so the point is taken 500 units along the 2D
        // target's forward instead.
        if (_singleton.mode == CrosshairMode.HiddenGaze)
        {
            return _gunTarget.transform.position + _gunTarget.transform.forward * 500f;
        }

        return GetTargetPoint();
    }

    public static Vector3 GetRaycastStart()
    {
        // This origin comes from CardboardCameraBody.eyePos, not from the left eye that LateUpdate
        // uses.
        return CardboardCameraBody.eyePos.position;
    }

    public static void Hide()
    {
        // Sets the colour directly, ending any fade tween first. The 2D target is hidden as well.
        if (_singleton._tween != null) _singleton._tween.Kill();
        _singleton._fadeState = FadeState.Done;
        _singleton.GetComponent<Renderer>().material.color = _singleton._fadeColor;
        _hidden = true;

        if (_gt != null)
            _gt.gameObject.SetActive(false);
    }

    public static void Show()
    {
        // Show also calls Enable, so a crosshair that Disable switched off becomes enabled again.
        if (_singleton._tween != null) _singleton._tween.Kill();
        _singleton._fadeState = FadeState.Done;
        _singleton.GetComponent<Renderer>().material.color = _singleton._startColor;
        _hidden = false;

        if (_gt != null)
            _gt.gameObject.SetActive(true);

        Enable();
    }

    public static void Disable()
    {
        // A repeated call returns without touching the colour. The same holds for Enable.
        if (!_enabled) return;
        
        _enabled = false;
        _singleton.GetComponent<Renderer>().material.color = _singleton._fadeColor;
    }

    public static void Enable()
    {
        if (_enabled) return;

        _enabled = true;
        _singleton.GetComponent<Renderer>().material.color = _singleton._startColor;
    }

    public static void SetSafetyMode(bool on)
    {
        // The crosshair turns red while safety is on and white otherwise, with the alpha replaced
        // as well. The 2D target then copies the resulting colour.
        _safety = on;
        if (_safety)
        {
            _singleton.gameObject.GetComponent<Renderer>().material.color = Color.red;
        }
        else
        {
            _singleton.gameObject.GetComponent<Renderer>().material.color = Color.white;
        }

        // _gt is a Unity object, so this tests that it exists and has not been destroyed.
        if (_gt)
            _gt.SetColor( _singleton.gameObject.GetComponent<Renderer>().material.color);
    }

    /// <summary>
    /// For example, a start scale of 1 becomes 0.025 in close mode. The ammo counter is shown or
    /// hidden only when the reticle is not Gun.
    /// </summary>
    public static void SetCloseMode(bool on)
    {
        if (on)
        {
            if (_curReticle != (int)ReticleType.Gun)
                _ammoCounter.gameObject.SetActive(false);
            _singleton.transform.localScale = _singleton._startScale * 0.025f;
        }
        else
        {
            if (_curReticle != (int)ReticleType.Gun)
                _ammoCounter.gameObject.SetActive(true);
            _singleton.transform.localScale = _singleton._startScale;
        }

        _close = on;
    }

    public static bool safety { get { return _safety; } }

    public static bool close { get { return _close; } }

    /// <summary>
    /// Handles the safety zone.
    /// </summary>
    /// <returns><c>true</c>, if safety was ised, <c>false</c> otherwise.</returns>
    /// <param name="cameraPosition">Camera position.</param>
    /// <param name="cameraForward">Camera forward.</param>
    private bool SafetyCheck(Vector3 cameraPosition, Vector3 cameraForward)
    {
        // Returns false without any raycast during the gameplay build phase and for the Beam and
        // Missile weapons. Otherwise it returns true when the gaze ray hits a HoloTriggerPlane or
        // UI collider within _dist.
        if (GameManager.mode == GameManager.GameMode.Gameplay
            && GameManager.phase == GameManager.GamePhase.Build)
        {
            return false;
        }
        if (PlayerManager.curWeapon == PlayerManager.WeaponType.Beam)
        {
            return false;
        }

        if (PlayerManager.curWeapon == PlayerManager.WeaponType.Missile)
        {
            return false;
        }

        Ray safetyRay = new Ray(cameraPosition, cameraForward);
        RaycastHit safetyHit;
        if (Physics.Raycast(safetyRay, out safetyHit, _dist, _safetyMask))
        {
            return true;
        }

        return false;
    }

    private bool GUITrace(Vector3 cameraPosition, Vector3 cameraForward, out RaycastHit hit)
    {
        // Traces only the UI layer up to _dist. The hit is meaningful only when true is returned.
        Ray guiRay = new Ray(cameraPosition, cameraForward);
        if (Physics.Raycast(guiRay, out hit, _dist, _uiLayerMask))
        {
            return true;
        }

        return false;
    }

    


    private void LateUnClose()
    {
        SetCloseMode(false);
    }


    public static void SetReticle(int index)
    {
        // An index at or beyond reticleMaterials.Length leaves everything unchanged.
        if (index >= _singleton.reticleMaterials.Length)
            return;

        _singleton.GetComponent<Renderer>().material = _singleton.reticleMaterials[index];
        _curReticle = index;

        // SetReticle needs _gt, whereas LateUpdate, Hide and Show test it for null first.
        _gt.SetMaterial(_singleton.reticleMaterials[index]);

        // Each known reticle sets the weapon name, note and both ammo counters. An index with no
        // case here, such as 4 with five materials, changes only the material.
        switch (index)
        {
            case (int)ReticleType.Rocket:
                _ammoCounter.gameObject.SetActive(true);
                _gt.ShowName("ROCKET");
                _gt.HideNote();
                _gt.ShowAmmo();
                break;
            case (int)ReticleType.Missile:
                _ammoCounter.gameObject.SetActive(true);
                _gt.ShowName("MISSILE");
                // ShowNote displays a note only on its first call ever, so later Missile
                // selections show no note.
                _gt.ShowNote("tap when locked on");
                _gt.ShowAmmo();
                break;
            case (int)ReticleType.Gun:
                _ammoCounter.gameObject.SetActive(false);
                _gt.ShowName("GUN");
                _gt.HideNote();
                _gt.HideAmmo();
                break;
            case (int)ReticleType._3Dsolid:
                _ammoCounter.gameObject.SetActive(false);
                _gt.HideAmmo();
                _gt.HideNote();
                _gt.ShowName("BUILD");
                break;
        }
    }

    /// <summary>
    /// The crosshair and its AmmoCounter child are always shown or hidden together.
    /// </summary>
    public static void RendererEnable(bool on)
    {
        _singleton.GetComponent<Renderer>().enabled = on;
        _ammoCounter.GetComponent<Renderer>().enabled = on;
    }

    /// <summary>
    /// Casts from the 2D target along its forward with no distance limit, using the caller's mask
    /// rather than the crosshair's masks. By default a sphere of radius 5 is swept, so objects
    /// within 5 units of the line count. Passing line as true uses a plain ray instead. On a miss,
    /// position is Vector3.zero and null is returned.
    /// </summary>
    public static GameObject CastFromReticle(int mask, out Vector3 position, bool line = false)
    {
        RaycastHit outHit;
        Ray ray = new Ray(_gunTarget.transform.position, _gunTarget.transform.forward);

        if (!line)
        {
            if (Physics.SphereCast(ray, 5, out outHit, Mathf.Infinity, mask))
            {
                position = outHit.point;
                return outHit.collider.gameObject;
            }
        }
        else
        {
            if (Physics.Raycast(ray, out outHit, Mathf.Infinity, mask))
            {
                position = outHit.point;
                return outHit.collider.gameObject;
            }
        }

        position = Vector3.zero;
        return null;
    }
}
