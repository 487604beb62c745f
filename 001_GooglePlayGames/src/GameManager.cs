/*
 * Drives the in-game HUD for the player's tank. The tank is found in Awake or, if it appears
 * later, by StartPlayer on a later frame. Movement then sets the tank's start point once and
 * tracks the furthest x it has reached to the right, giving newPoint. Distance saves newPoint as
 * the best score in the DistScore pref, and Achievement reads that pref to report milestones.
 * Coins and Ammo ease their counters toward the stored values.
 */
using System.Collections;
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
public class GameManager : MonoBehaviour {
    public Camera worldCamera;
    [Header("Player Properties")]
    public float rotationMultipler = -20;
    public float rotationSpeed = 5;
    public float rotationSmooth = 5;
    [Header("Score")]
    public Text distText;
    public string[] distString;
    public string coinsPrefs = "CoinsCount";
    [Header("UI")]
    public Text coinsText;
    public float coinsTextSpeed;
    public Text ammoText;
    public Animation emptyAmmoAnim;
    public AnimationClip emptyAmmoClip;
    public float timeSpeed;
    [Header("Crosshair")]
    public SpriteRenderer crosshair;
    public LayerMask crosshairMask;
    public float crosshairDistance;
    public Color crosshairColor;
    [Header("Buttons")]
    public GameObject buttonsMachineGun;
    public GameObject buttonsFire;
    public GameObject buttonsOnlyShot;
    [Header("Health")]
    public MenuController gameOverMenu;
    //Distance
    int newPoint;
    float coins;
    float ammo;
    public Gradient healthGradient;
    public Slider healthSlider;
    public Image healthImage;
    //Movement
    [HideInInspector]
    public TankController player;
    float prevX;
    Vector2 newPos;
    Vector2 startPos;
    bool awaked;

    [Header("Player Requests")]
    [Header("Game Over")]
    public AnimationCurve timeCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 1f, 0f), new Keyframe(1f, 1f, 0f, 1f) });
    public float crosshairSmooth = 5;

    int language;

	// Use this for initialization
	void Awake () {
        if (FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>();
        if (player) {
            prevX = player.transform.position.x;
            newPos = player.transform.position;
            startPos = player.transform.position;
            awaked = true;
            AutoAimPrefs();
            // Each of the three gun types shows one button group and hides the other two; any
            // other gun type leaves the groups as set in the scene.
            if (player.gunType == TankController.GunType.MachineGun) {
                buttonsMachineGun.SetActive(true);
                buttonsFire.SetActive(false);
                buttonsOnlyShot.SetActive(false);
            }

            if (player.gunType == TankController.GunType.Firethrower) {
                buttonsMachineGun.SetActive(false);
                buttonsFire.SetActive(true);
                buttonsOnlyShot.SetActive(false);
            }

            if (player.gunType == TankController.GunType.None) {
                buttonsMachineGun.SetActive(false);
                buttonsFire.SetActive(false);
                buttonsOnlyShot.SetActive(true);
            }
        }
        // Starting from the stored coin total keeps the counter from counting up from zero when
        // the scene opens.
        coins = PlayerPrefs.GetInt(coinsPrefs);
    }
	
	// Update is called once per frame
	void Update () {
        // StartPlayer runs before Movement, so a tank found this frame gets its start point set in
        // the same Update.
        StartPlayer();
        Movement();
        Achievement();
        Distance();
        Ammo();
        Coins();
    }

    IEnumerator GameOverMenu() {
        // AnimationCurve.length is the number of keys, so the default two-key curve gives a wait
        // of 2 / 2 = 1 second, in real time, so a zero time scale does not stall it.
        yield return new WaitForSecondsRealtime(timeCurve.length / 2);
        gameOverMenu.SwitchMenu();
    }

    public void ChangeLanguage(int index) {
        language = PlayerPrefs.GetInt("GameLanguage");
    }

    void Coins() {
        // MoveTowards moves at most coinsTextSpeed per second: shown 100, stored 150, speed 20 and
        // a 0.5 s frame give 110 next.
        coins = Mathf.MoveTowards(coins, PlayerPrefs.GetInt(coinsPrefs), Time.deltaTime * coinsTextSpeed);
        coinsText.text = "" + Mathf.RoundToInt(coins);
    }

    void StartPlayer() {
        // Runs only while no tank is held, and repeats Awake's button setup for a tank spawned
        // after the scene started.
        if (!player && FindObjectOfType<TankController>()) {
            player = FindObjectOfType<TankController>();
            if (player.gunType == TankController.GunType.MachineGun) {
                buttonsMachineGun.SetActive(true);
                buttonsFire.SetActive(false);
                buttonsOnlyShot.SetActive(false);
            }

            if (player.gunType == TankController.GunType.Firethrower) {
                buttonsMachineGun.SetActive(false);
                buttonsFire.SetActive(true);
                buttonsOnlyShot.SetActive(false);
            }

            if (player.gunType == TankController.GunType.None) {
                buttonsMachineGun.SetActive(false);
                buttonsFire.SetActive(false);
                buttonsOnlyShot.SetActive(true);
            }
        }
    }

    void Movement() {
        if (player) {
            // Covers a tank found after Awake; a tank found in Awake got AutoAimPrefs there.
            if (!awaked) {
                AutoAimPrefs();
                prevX = player.transform.position.x;
                newPos = player.transform.position;
                startPos = player.transform.position;
                awaked = true;
            }

            // Only movement past the furthest x counts, so backing up never lowers newPoint.
            // Because newPos keeps startPos.y, the distance is purely horizontal: start x 2 and
            // tank x 12.6 give Round(10.6) = 11.
            if (player.transform.position.x > prevX) {
                newPos = new Vector2(player.transform.position.x, startPos.y);

                prevX = player.transform.position.x;
                newPoint = Mathf.RoundToInt(Vector2.Distance(startPos, newPos));
            }
        }
    }

    public void AutoAimPrefs() {
        if (player) {
            int aa = PlayerPrefs.GetInt("AutoAimEnable");
            // A missing AutoAimEnable key reads as 0, so auto aim stays off unless the pref was
            // set to 1.
            if (aa == 1)
                player.autoAimComponent.enabled = true;
            else
                player.autoAimComponent.enabled = false;
        }
    }

    void Ammo() {
        if (player) {
            ammo = Mathf.MoveTowards(ammo, player.ammo, Time.deltaTime * coinsTextSpeed);
            ammoText.text = "" + Mathf.RoundToInt(ammo);
            // This tests the eased counter, not player.ammo, so the empty-ammo animation starts
            // only once the display has reached 0 while Fire1 is held on a tank that is not
            // destroyed.
            if (ammo == 0 && CnInputManager.GetButton("Fire1") && !player.destroyed) {
                emptyAmmoAnim.CrossFade(emptyAmmoClip.name);
            }
        }
    }

    void Distance() {
        int dist = PlayerPrefs.GetInt("DistScore");
        // dist is read before the save, so on a frame that sets a record the text still shows the
        // old best; a best of 0 shows only the current distance.
        if (newPoint > dist) {
            PlayerPrefs.SetInt("DistScore", newPoint);
        }
        if(dist > 0)
        distText.text = distString[language] + newPoint + " / " + dist;
        else
            distText.text = distString[language] + newPoint;
    }

    void Achievement() {
        int dist = PlayerPrefs.GetInt("DistScore");
        // Checked every frame: with a best of 4000 and a signed-in user, the 1500 and 3500
        // milestones are reported at 100 percent on each Update.
        if (dist >= 1500 && Social.localUser.authenticated) {
            Social.ReportProgress("ACHIEVEMENT_ID_1500", 100f, (bool success) => {
                // handle success or failure
                if (success) {
                    Debug.Log("You've successfully logged in");
                } else {
                    Debug.Log("Login failed for some reason");
                }
                return;
            });
        }
        if (dist >= 3500 && Social.localUser.authenticated) {
            Social.ReportProgress("ACHIEVEMENT_ID_3500", 100f, (bool success) => {
                // handle success or failure
                if (success) {
                    Debug.Log("You've successfully logged in");
                } else {
                    Debug.Log("Login failed for some reason");
                }
                return;
            });
        }
        if (dist >= 7000 && Social.localUser.authenticated) {
            Social.ReportProgress("ACHIEVEMENT_ID_7000", 100f, (bool success) => {
                // handle success or failure
                if (success) {
                    Debug.Log("You've successfully logged in");
                } else {
                    Debug.Log("Login failed for some reason");
                }
                return;
            });
        }
    }
}
