/*
 * Drives a 2D weapon HUD made of child objects under a child named Canvas: a reticle Image plus
 * Text for the ammo count, weapon name and a note. Awake looks each of these up by name, so all of
 * them must exist. The _hiddenAmmo flag ties the calls together. HideAmmo sets it, and while it is
 * set SetAmmo leaves the counter text alone and Show does not reactivate the counter. ShowAmmo
 * clears the flag and refreshes the count from PlayerManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunTarget : MonoBehaviour
{
    public Material[] reticleMaterials;

    private Image _reticle;

    private Text _ammoCounter;
    private Text _weaponName;

    private Text _weaponNote;

    private GameObject _canvas;

    private bool _noteShown;
    private bool _hiddenAmmo;

    void Awake()
    {
        _canvas = transform.Find("Canvas").gameObject;


        _ammoCounter = _canvas.transform.Find("AmmoCount").gameObject.GetComponent<Text>();
        _weaponName = _canvas.transform.Find("Weapon").gameObject.GetComponent<Text>();
        _weaponNote = _canvas.transform.Find("Note").gameObject.GetComponent<Text>();

        _reticle = _canvas.transform.Find("Reticle_Gun").gameObject.GetComponent<Image>();

        _noteShown = false;
    }

    public void UpdateAmmoCount()
    {
        // This reads the count straight from PlayerManager. SetAmmo instead takes the count as an
        // argument and is skipped while ammo is hidden.
        _ammoCounter.text = PlayerManager.GetAmmoCount().ToString();
    }

    public void ShowAmmo()
    {
        _ammoCounter.gameObject.SetActive(true);
        _hiddenAmmo = false;

        UpdateAmmoCount();
    }

    public void HideAmmo()
    {
        _ammoCounter.gameObject.SetActive(false);
        _hiddenAmmo = true;
    }
    
    public void SetAmmo(int amt)
    {
        if (!_hiddenAmmo)
            _ammoCounter.text = amt.ToString();
    }

    /// <summary>
    /// Hide leaves _hiddenAmmo untouched, so a later Show restores the counter only if HideAmmo has
    /// not been called.
    /// </summary>
    public void Hide()
    {
        _reticle.gameObject.SetActive(false);
        _ammoCounter.gameObject.SetActive(false);
    }

    public void Show()
    {
        _reticle.gameObject.SetActive(true);

        if (!_hiddenAmmo)
            _ammoCounter.gameObject.SetActive(true);
    }

    public void ShowNote(string note = null)
    {
        // _noteShown is never cleared, so only the first call shows a note; it cancels every
        // pending invoke on this object before scheduling its HideNote.
        if (!_noteShown) _noteShown = true;
        else return;

        CancelInvoke();

        _weaponNote.gameObject.SetActive(true);
        // A null note keeps whatever text the note already had.
        if (note != null) _weaponNote.text = note;

        Invoke("HideNote", 5.0f);
    }

    public void HideNote()
    {
        _weaponNote.gameObject.SetActive(false);
    }

    public void ShowName(string name = null)
    {
        // A null name keeps the previous weapon name text.
        if (name != null) _weaponName.text = name;

        _weaponName.gameObject.SetActive(true);
    }

    public void HideName()
    {
        _weaponName.gameObject.SetActive(false);
    }

    public void SetColor(Color color)
    {
        _reticle.color = color;
    }

    public void SetMaterial(Material mat)
    {
        _reticle.material = mat;
    }
}
