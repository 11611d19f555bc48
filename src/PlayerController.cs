/*
 * Spins the player about the Z axis and fires bullets from the equipped gun on each click or tap.
 * Each shot raises the spin speed, and the speed then decays back toward a floor. SetGun must run
 * before any shot, because it caches the muzzle transform and fire effect that firing and the
 * hit-streak effects use. SetStartModel and SetGameModel switch between the menu pose and the play
 * pose; isTweening blocks shooting while that switch animates. AddShootCount raises
 * continuousShoot, which drives escalating coin, lightning, shake and darkening effects, and
 * ClearShootCount undoes them all.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PlayerController : Singleton<PlayerController>
{
    /// <summary>
    /// Angular speed in degrees per second, passed to RotateAround each frame. It rises by addForce
    /// per shot during GameState.Game and falls by reduceForce per second while above normalForce.
    /// </summary>
    float CurrentSpeed;
    public float addForce = 200;
    public float maxForce = 1000;
    public float reduceForce = 100;
    public float normalForce = 150;
    public float bulletSpeed = 10000;
    /// <summary>
    /// Menu-pose scale; SetGameModel tweens the scale down to 1.
    /// </summary>
    float initScale = 2f;
    int currentScore;
    [HideInInspector]
    public int continuousShoot;
    [HideInInspector]
    public GameObject gun;
    public GameObject bulletPrefab;


    Transform bulletPos;
    public GameObject smokeEffect;
    GameObject fireEffect;

    [HideInInspector]
    public bool isTweening;
    // Use this for initialization
    void Start()
    {
        SetStartModel();

    }

    public void SetStartModel()
    {
        // Resets scale, spin speed and a 45° Z tilt instantly, then re-enables the gun child.
        transform.localScale = Vector3.one * initScale;
        CurrentSpeed = 0;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 45));
        ShowGun();
    }

    public void SetGameModel()
    {
        // The flag is set before the tweens start and cleared only in the rotation's OnComplete,
        // so no shot can fire during the 1-second linear move to the play pose.
        isTweening = true;
        transform.DOScale(1, 1).SetEase(Ease.Linear);
        transform.DORotate(Vector3.zero, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            isTweening = false;
        });
    }

    // Update is called once per frame
    void Update()
    {
        // Touch platforms pass the first touch's fingerId to IsPointerOverGameObject, because the
        // pointer check needs the touch id there; other platforms use the parameterless mouse
        // check.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // Check if mouse was clicked
            if (Input.GetMouseButtonDown(0) && Singleton<GameManager>.Instance.currentBulletCount > 0)
            {
                // Taps over UI elements, or during the pose tween, do not fire.
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && !isTweening)
                {
                    UnityToiOS.TouchShake();
                    // TouchShake runs before this check, so a tap with no gun still vibrates but
                    // spawns nothing.
                    if (gun == null)
                        return;
                    // The bullet spawns at the muzzle with the player's rotation and is parented
                    // under the main camera.
                    GameObject bullet = Instantiate(bulletPrefab, bulletPos.position, transform.rotation, Camera.main.transform);
                    if (continuousShoot >= 3)
                    {
                        if (bullet.transform.Find("Effect") == null)
                        {
                            print("error");
                        }
                        else
                        {
                            print("bullet");
                        }
                        bullet.transform.Find("Effect").gameObject.SetActive(true);
                    }
                    // The force acts along the player's local X axis, so the bullet's direction
                    // follows the current spin angle.
                    bullet.GetComponent<Rigidbody>().AddForce(transform.right * bulletSpeed);
                    Singleton<GameManager>.Instance.ReduceBullet();
                    ShowSmokeEffect();
                    gun.GetComponent<AudioSource>().Play();
                    // The check happens before the add, so speed can overshoot maxForce by up to
                    // addForce. For example, 900 passes and becomes 1100, after which no further
                    // shot adds speed.
                    if (CurrentSpeed <= maxForce && Singleton<GameManager>.Instance.gameState == GameState.Game)
                    {
                        CurrentSpeed += addForce;
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0) && Singleton<GameManager>.Instance.currentBulletCount > 0 && !EventSystem.current.IsPointerOverGameObject() && !isTweening)
            {
                UnityToiOS.TouchShake();
                if (gun == null)
                    return;
                GameObject bullet = Instantiate(bulletPrefab, bulletPos.position, transform.rotation, Camera.main.transform);
                if (continuousShoot >= 3)
                {
                    if (bullet.transform.Find("Effect") == null)
                    {
                        print("error");
                    }
                    else
                    {
                        print("bullet");
                    }
                    bullet.transform.Find("Effect").gameObject.SetActive(true);
                }
                bullet.GetComponent<Rigidbody>().AddForce(transform.right * bulletSpeed);
                Singleton<GameManager>.Instance.ReduceBullet();
                ShowSmokeEffect();
                gun.GetComponent<AudioSource>().Play();
                if (CurrentSpeed <= maxForce && Singleton<GameManager>.Instance.gameState == GameState.Game)
                {
                    CurrentSpeed += addForce;
                }
            }
        }
        // Decay runs only above normalForce. For example, a single shot from 0 gives 200, which
        // falls at 100 per second to about 150 in 0.5 s and then holds. A speed of 0 never decays.
        if (CurrentSpeed > normalForce)
        {
            CurrentSpeed = CurrentSpeed - (Time.deltaTime * reduceForce);
        }
        // Rotates in place about the world Z axis by CurrentSpeed degrees per second.
        transform.RotateAround(transform.position, Vector3.forward, Time.deltaTime * CurrentSpeed);
    }

    void ShowSmokeEffect()
    {
        // The player's Z angle is copied into the effect's X angle with Y fixed at 90, so the
        // smoke's orientation follows the spin.
        Vector3 euler = transform.rotation.eulerAngles;
        euler.x = -euler.z;
        euler.y = 90;
        Instantiate(smokeEffect, bulletPos.position, Quaternion.Euler(euler));
    }

    void ShowFireEffect()
    {
        fireEffect.gameObject.SetActive(true);
    }

    void HideFireEffect()
    {
        fireEffect.gameObject.SetActive(false);
    }



    /// <summary>
    /// Coins are awarded from the 2nd hit on, in an amount equal to the count (2, then 3, and so
    /// on). Hit 3 shows the fire effect and starts a looping shake; hit 4 shows the down lightning;
    /// hit 5 swaps it for the up lightning; hit 6 shows the down lightning again. Hits 7 to 12 each
    /// enlarge both lightnings by 0.15 and call ChangeBlackImage(25); past 12, only coins continue.
    /// </summary>
    public void AddShootCount()
    {
        continuousShoot++;

        if (continuousShoot >= 2)
        {
            Singleton<GameManager>.Instance.ChangeCoin(continuousShoot);
        }
        if (continuousShoot == 3)
        {
            ShowFireEffect();
            Singleton<CameraManager>.Instance.LoopShake();
        }

        if (continuousShoot == 4)
        {
            Singleton<LightningManager>.Instance.ShowLightning(Singleton<LightningManager>.Instance.downLightning);
        }

        if (continuousShoot == 5)
        {
            Singleton<LightningManager>.Instance.ShowLightning(Singleton<LightningManager>.Instance.upLightning);
            Singleton<LightningManager>.Instance.HideLightning(Singleton<LightningManager>.Instance.downLightning);
        }

        if (continuousShoot == 6)
        {
            Singleton<LightningManager>.Instance.ShowLightning(Singleton<LightningManager>.Instance.downLightning);
        }

        if (continuousShoot >= 7 && continuousShoot <= 12)
        {
            Singleton<LightningManager>.Instance.ChangeSize(Singleton<LightningManager>.Instance.upLightning, 0.15f);
            Singleton<LightningManager>.Instance.ChangeSize(Singleton<LightningManager>.Instance.downLightning, 0.15f);
            Singleton<GraphicsManager>.Instance.ChangeBlackImage(25);
        }
    }

    /// <summary>
    /// Resets the streak and reverses every effect AddShootCount can trigger: fire, both
    /// lightnings, camera shake and darkening.
    /// </summary>
    public void ClearShootCount()
    {
        continuousShoot = 0;

        HideFireEffect();
        Singleton<LightningManager>.Instance.HideLightning(Singleton<LightningManager>.Instance.upLightning);
        Singleton<LightningManager>.Instance.HideLightning(Singleton<LightningManager>.Instance.downLightning);

        Singleton<CameraManager>.Instance.StopShake();
        Singleton<GraphicsManager>.Instance.ChangeBlackImage(0);
    }

    /// <summary>
    /// Zeroes both rotation and spin speed instantly, without a tween.
    /// </summary>
    public void InitRotate()
    {
        transform.rotation = Quaternion.identity;
        CurrentSpeed = 0;
    }


    /// <summary>
    /// Destroys any previous gun instance, instantiates the new one as a child, and caches its
    /// muzzle and fire effect from the Gun component.
    /// </summary>
    public void SetGun(GameObject gunPrefab)
    {
        if (gun != null)
        {
            Destroy(gun);
        }
        gun = Instantiate(gunPrefab, transform);
        bulletPos = gun.GetComponent<Gun>().BulletPos.transform;
        fireEffect = gun.GetComponent<Gun>().FireEffect;
    }

    /// <summary>
    /// Acts only on the first child, so the gun is expected to be child 0 of the player.
    /// </summary>
    public void HideGun()
    {
        if (transform.childCount != 0)
            transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowGun()
    {
        if (transform.childCount != 0)
            transform.GetChild(0).gameObject.SetActive(true);
    }
}
