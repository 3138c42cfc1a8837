/*
 * Hitscan gun firing along the main camera's view. It tracks ammo with a reload coroutine, a
 * fire-rate gate, recoil and a hit combo shown in UI text. Update handles the UI and timers first,
 * then reload, then firing. Shoot damages BaseAI or FlyAI targets, feeds the combo, and spawns
 * effects. Every 101 combo hits without a timeout grant 100 bonus ammo.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    [SerializeField] private float damage = 10f;
    [SerializeField] private float range = 100f;
    [SerializeField] private float fireRate = 15f;
    [SerializeField] private float impactForce = 30f;
    [SerializeField] private float reloadTime = 1.5f;
    [SerializeField] private int maxAmmo = 30;
    [SerializeField] private bool isAutomatic = true;

    [SerializeField] private ParticleSystem muzzleFlash; 
    [SerializeField] private GameObject impactEffect; 
    [SerializeField] private AudioSource shootSound; 
    [SerializeField] private AudioSource reloadSound; 

    [SerializeField] private GameObject trailHitPrefab;
    [SerializeField] private TextMeshProUGUI ComboTXT;
    [SerializeField] private Color FullCombo;
    [SerializeField] private Color smallcombo;
    [SerializeField] private float ComboToZeroTimer;
    
    [SerializeField] private TextMeshProUGUI PlusAmmo;
    [SerializeField] private Color PlusAmmoCol;
    [SerializeField] private Color GoToPlusAmmoColor;
    [SerializeField] private float speedToInvicible;
    Vector3 restPosition;
    private int combo;
    private int comboBySto;
    private float comboZeroTime;
    private int currentAmmo;
    private float nextFireTime;
    private bool reloading;
    private Camera cam;

    void Start()
    {
        cam = Camera.main;
        currentAmmo = maxAmmo;
        comboZeroTime = ComboToZeroTimer;

        restPosition = transform.localPosition;
    }

    void Update()
    {
        // Lerp clamps t to 1, so a factor of 3 snaps the weapon back to rest. Shoot's recoil shows
        // for the rest of its frame only.
        transform.localPosition = Vector3.Lerp(transform.localPosition,restPosition, 3f);
        if(combo > 0 && !ComboTXT.gameObject.activeSelf)
        {
            ComboTXT.gameObject.SetActive(true);
        }
        if (comboBySto > 100) 
        {
            PlusAmmo.color = PlusAmmoCol;
            // Bonus ammo can push currentAmmo above maxAmmo. Manual R reload is then refused until
            // ammo falls back below maxAmmo.
            currentAmmo += 100;
            comboBySto = 0;
        }
        PlusAmmo.color = Color.Lerp(PlusAmmo.color, GoToPlusAmmoColor, speedToInvicible * Time.deltaTime);
        ComboTXT.color = Color.Lerp(ComboTXT.color, smallcombo, ComboToZeroTimer * Time.deltaTime);
        ComboTXT.text = combo.ToString();
        // The combo UI and its timer run before the reloading check, so they keep counting down
        // during a reload.
        comboZeroTime -= Time.deltaTime;
        if (comboZeroTime < 0)
        {
            combo = 0;
            comboBySto = 0;
            ComboTXT.gameObject.SetActive(false);
        }
        if (reloading)
            return;

        // StartCoroutine runs Reload up to its first yield at once, so reloading is already true
        // and the reload cannot start twice.
        if (currentAmmo <= 0 || (Input.GetKeyDown(KeyCode.R) && currentAmmo < maxAmmo))
        {
            StartCoroutine(Reload());
            return;
        }

        if ((isAutomatic ? Input.GetButton("Fire1") : Input.GetButtonDown("Fire1")) && Time.time >= nextFireTime)
        {
            // At a fireRate of 15, shots are at least 1/15 ≈ 0.067 seconds apart.
            nextFireTime = Time.time + 1f / fireRate;
            Shoot();
        }
    }

    private void Shoot()
    {
        // Subtracting forward × -0.15 moves the weapon 0.15 along local +z until Update's lerp
        // resets it.
        transform.localPosition -= Vector3.forward * -0.15f;
        currentAmmo--;

        if (muzzleFlash)
        {
            muzzleFlash.Play();
        }

        Ray ray = new Ray(cam.transform.position, cam.transform.forward);
        // On a miss, the trail still goes to the point at full range.
        Vector3 target = ray.GetPoint(range);

        if (Physics.Raycast(ray, out RaycastHit hit, range))
        {
            target = hit.point;

            if(hit.collider.TryGetComponent(out BaseAI AI))
            {
                AI.GetHurrrt(damage);
                combo++;
                comboBySto++;
                comboZeroTime = ComboToZeroTimer;
                ComboTXT.color = FullCombo;
            }
            // This check is separate from the BaseAI one, so a collider with both components takes
            // damage twice and adds two combo hits.
            if (hit.collider.TryGetComponent(out FlyAI AIFLY))
            {
                AIFLY.GetHUUURt(damage);
                combo++;
                comboBySto++;
                comboZeroTime = ComboToZeroTimer;
                ComboTXT.color = FullCombo;
            }

            if (hit.rigidbody)
            {
                hit.rigidbody.AddForce(-hit.normal * impactForce);
            }

            if (impactEffect)
            {
                GameObject impactInstance = Instantiate(impactEffect, target, Quaternion.LookRotation(hit.normal));
                Destroy(impactInstance, 2f);
            }
        }

        if (trailHitPrefab)
        {
            // The trail is parented to the weapon at the target point, so it can home back toward
            // the gun.
            Instantiate(trailHitPrefab, target, Quaternion.identity, transform);
        }
    }

    private IEnumerator Reload()
    {
        reloading = true;

        if (reloadSound)
        {
            reloadSound.Play();
        }

        yield return new WaitForSeconds(reloadTime);

        currentAmmo = maxAmmo;
        reloading = false;
    }
}
