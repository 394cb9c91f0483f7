/*
 * Drives the on-foot player's aiming, firing, crouching and trigger pickups through public entry
 * points. While health is at least zero, Update sphere-casts along the aim start point's forward
 * direction whenever aiming; it moves the aim marker, points the bullet spawn point, and stores
 * the hit and noTarget that Shoot later reads. Trigger contacts register a nearby vehicle in
 * GameManager, collect money and open mission dialogs. Once health drops below zero, the game over
 * panel fades in and an interstitial ad is loaded once.
 */
using UnityEngine;

public class ThirdPersonShooter : MonoBehaviour
{
    public Transform aimStartPoint;
    public Transform bulletSpawnPoint;
    public Transform aimStopPoint;
    public GameObject aimHitPoint;
    public bool aimHitPointActive;
    public bool noTarget;
    public Color32 aimOnColor;
    public Color32 aimOffColor;
    public float aimAccurancy;
    public float aimDistance;
    public LayerMask aimHitLayerMask;
    public SpriteRenderer aimHUD;
    public Collider[] hitColliders;
    public LayerMask aimLayerMask;
    public Transform cartridgeSpawnPoint;
    public GameObject rifle;
    public GameObject enterVehicleBtn;
    public GameObject cameraPoint;
    private RaycastHit hit;
    private GameObject bulletLineClone;
    public GameObject bulletLinePrefab;
    private GameObject muzzleFlashClone;
    public GameObject muzzleFlashPrefab;
    private GameObject bulletHoleClone;
    public GameObject bulletHolePrefab;
    private GameObject cartridgeClone;
    public GameObject cartridgePrefab;
    private GameObject bulletSoundClone;
    public GameObject bulletSoundPrefab;


    private bool aim;
    private bool shooting;
    private bool crouching;
    public bool shootEnabled;

    public float bulletStrength = 10;
    public bool advertRunning;
    private Animator anim;
    public MissionManager missionManager;
    public Race2 race2;
    public int deathType;
    private DonePlayerHealth playerHealth;
    public GameObject gameOverPanel;
    public GameObject gamePanel;
    public GameObject playerControlsPanel;
    public GameObject vehicleControlsPanel;
    public GameManager gameManager;
    public GameObject bodySpine;
    public float spineXOffset;
    public float spineYOffset;
    public float spineZOffset;

    void Start()
    {
        aim = false;
        shooting = false;
        noTarget = true;
        anim = GetComponent<Animator>();
        playerHealth = GetComponent<DonePlayerHealth>();
        aimHUD = aimHitPoint.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // A health of exactly 0 still counts as alive; only negative values reach the game over
        // branch.
        if (playerHealth.health >= 0)
        {

            // secondary aim hud logic
            if (aim == true)
            {
                aimHitPoint.SetActive(true);
                shootEnabled = true;
                Vector3 aimVector = aimStartPoint.TransformDirection(Vector3.forward);

                // The cast is a sphere of radius aimAccurancy reaching up to aimDistance against
                // aimHitLayerMask, so a larger radius catches targets slightly off the aim line.
                if (Physics.SphereCast(
                        aimStartPoint.position,
                            aimAccurancy,
                            aimVector,
                        out hit,
                            aimDistance,
                        aimHitLayerMask))
                {

                    // The marker jumps to a child named HitPoint when the hit object has one.
                    // Otherwise it stays where it was last frame while the HUD still turns on.
                    if (hit.transform.FindChild("HitPoint"))
                    {
                        aimHitPoint.transform.position = hit.transform.FindChild("HitPoint").transform.position;
                    }


                    bulletSpawnPoint.LookAt(hit.point);
                    aimHUD.color = aimOnColor;
                    noTarget = false;
                }
                else
                {
                    // With nothing in range the gun aims at the fixed stop point, and noTarget
                    // keeps Shoot from using the stored hit.
                    aimHitPoint.transform.position = aimStopPoint.position;
                    bulletSpawnPoint.LookAt(aimStopPoint.position);
                    aimHUD.color = aimOffColor;
                    noTarget = true;
                }
            }
            else
            {
                aimHitPoint.SetActive(false);
            }


            if (crouching)
            {
                anim.SetBool("Crouch", true);
            }
            else
            {
                anim.SetBool("Crouch", false);
            }

        }
        else
        {

            gamePanel.SetActive(false);
            playerControlsPanel.SetActive(false);
            vehicleControlsPanel.SetActive(false);

            gameOverPanel.SetActive(true);
            gameOverPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.deltaTime;

            // advertRunning stays true after the first dying frame, so the interstitial is loaded
            // once while the panel keeps fading in at 0.2 alpha per second.
            if (!advertRunning)
            {
                advertRunning = true;
                Advert();
            }
        }

    }

    public void FireWeapon()
    {
        // All three flags must hold. shooting stays true until ResetShoot runs, so at most one
        // shot fires every 3 seconds of scaled game time.
        if (shooting == false && aim == true && shootEnabled == true)
        {
            shooting = true;
            Shoot();
        }
    }

    void Shoot()
    {
        // Shoot uses the hit stored by the last Update cast. The rotation turns a bullet hole's
        // forward axis onto the surface normal.
        Quaternion bulletHoleRot = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        anim.SetTrigger("Shoot");
        bulletLineClone = Instantiate(bulletLinePrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        muzzleFlashClone = Instantiate(muzzleFlashPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;
        cartridgeClone = Instantiate(cartridgePrefab, cartridgeSpawnPoint.position, cartridgeSpawnPoint.rotation) as GameObject;
        bulletSoundClone = Instantiate(bulletSoundPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation) as GameObject;

        if (noTarget == false)
        {
            Debug.Log("Target:" + hit.transform.tag);

            // Enemies take bulletStrength damage from the shooter's position. Other surfaces get a
            // bullet hole parented to the hit object, so it moves with it.
            if (hit.transform.tag == "Enemy")
            {
                Debug.Log("Hit");
                hit.transform.gameObject.GetComponent<DoneEnemyHealth>().Damage("Bullet", transform.position, bulletStrength);


            }
            else
            {
                Debug.Log("Missed");
                bulletHoleClone = Instantiate(bulletHolePrefab, hit.point, bulletHoleRot) as GameObject;
                bulletHoleClone.transform.parent = hit.transform;
            }
        }

        Invoke("ResetShoot", 3);
    }

    void ResetShoot()
    {
        shooting = false;
    }

    public void AimUp()
    {
        aim = true;

        rifle.SetActive(true);
        anim.SetBool("Aim", true);
    }

    public void AimDown()
    {
        aim = false;

        rifle.SetActive(false);
        anim.SetBool("Aim", false);
    }

    /// <summary>
    /// The 0.7 shift is relative to the current position, so the camera point only returns to its
    /// height when each CrouchDown is matched by one StandUp.
    /// </summary>
    public void CrouchDown()
    {
        crouching = true;

        Vector3 newCameraPos = cameraPoint.transform.position;
        newCameraPos.y -= 0.7f;
        cameraPoint.transform.position = newCameraPos;
    }

    public void StandUp()
    {
        crouching = false;

        Vector3 newCameraPos = cameraPoint.transform.position;
        newCameraPos.y += 0.7f;
        cameraPoint.transform.position = newCameraPos;
    }


    void OnTriggerEnter(Collider col)
    {
        // Any collider whose root is tagged Vehicle becomes GameManager.vehicle, which
        // SmoothFollowCSharp follows once GameManager.inVehicle is set; leaving the trigger clears
        // the reference.
        if (col.transform.root.tag == "Vehicle")
        {
            Debug.Log(col.transform.root.name);
            GameManager.vehicle = col.transform.root.gameObject;
            enterVehicleBtn.SetActive(true);
        }

        // Unity names instantiated copies with a (Clone) suffix, so only spawned Money objects
        // match. The new total is saved to PlayerPrefs at once.
        if (col.transform.name == "Money(Clone)")
        {
            Debug.Log("Monies");
            GameManager.money += col.transform.gameObject.GetComponent<MoneyScript>().moneyValue;
            PlayerPrefs.SetInt("Money", GameManager.money);
            Destroy(col.transform.gameObject);
        }

        if (col.transform.tag == "Mission")
        {
            Debug.Log("Entered Mission");
            missionManager.MissionDialogActive(col.transform.name);
            MissionManager.missionStart = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.transform.root.tag == "Vehicle")
        {
            GameManager.vehicle = null;
            enterVehicleBtn.SetActive(false);
        }
    }

    void Advert()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");
    }
}
