/*
 * Applies stored graphics options from PlayerPrefs to the main camera, quality settings and scene
 * effects. Awake caches the camera and its FlareLayer, then SetPrefs runs every setter, and each
 * setter can also be called alone after its pref changes. A key that was never saved reads as 0,
 * which selects the first lighting entry, no anti-aliasing and no glow, and switches off grass,
 * vignette and light shafts.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
public class GraphicsManager : MonoBehaviour {
    public RenderingPath[] lightingSettings;
    public FastMobileBloom bloom;

    public Image vignetteImage;
    public SunShafts lightShafts;

    public string grassPrefs = "GrassEnable";
    public string antiAliasingPrefs = "AntiAliasingType";
    public string lightingPrefs = "LightingType";
    public string glowPrefs = "GlowPrefs";
    public string vignettePrefs = "VignetteEnable";
    public string lightShaftsPrefs = "LightShaftsEnable";

    Camera c;
    int glowPref;
    int vignetteEnable;
    int grassEnable;
    int lightShaftsEnable;
    FlareLayer flare;

    GameObject[] grass;

    void Awake() {
        c = Camera.main;
        flare = c.GetComponent<FlareLayer>();
        SetPrefs();
    }

    public void SetPrefs() {
        SetGrassEnable();
        ChangeGlowSettings();
        SetVignetteEnable();
        ChangeLightingSettings();
        ChangeAntiAliasingSettings();
        SetLightShaftsEnable();
    }

    public void ChangeLightingSettings() {
        // The stored value indexes lightingSettings directly, so it must be below the array's
        // length.
        c.renderingPath = lightingSettings[PlayerPrefs.GetInt(lightingPrefs)];
    }

    public void ChangeAntiAliasingSettings() {
        // The pref is used as the sample count, which QualitySettings expects to be a value such
        // as 0, 2, 4 or 8.
        QualitySettings.antiAliasing = PlayerPrefs.GetInt(antiAliasingPrefs);
    }

    public void ChangeGlowSettings() {
        if (flare && bloom) {
            glowPref = PlayerPrefs.GetInt(glowPrefs);
            // The levels build on each other: 0 turns both off, 1 keeps only the lens flare and 2
            // adds bloom; any other value leaves both unchanged.
            if (glowPref == 0) {
                flare.enabled = false;
                bloom.enabled = false;
            }

            if (glowPref == 1) {
                flare.enabled = true;
                bloom.enabled = false;
            }
            if (glowPref == 2) {
                flare.enabled = true;
                bloom.enabled = true;
            }
        }

    }

    public void SetGrassEnable() {
        grassEnable = PlayerPrefs.GetInt(grassPrefs);
        // Every object tagged Grass must have a child, since its first child is the part switched
        // on or off.
        grass = GameObject.FindGameObjectsWithTag("Grass");

        if (grassEnable == 1) {
            for (int i = 0; i < grass.Length; i++) {
                grass[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        } else {
            for (int i = 0; i < grass.Length; i++) {
                grass[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void SetVignetteEnable() {

        if(vignetteImage) {
            vignetteEnable = PlayerPrefs.GetInt(vignettePrefs);
            if (vignetteEnable == 1) {
                vignetteImage.gameObject.SetActive(true);
            } else {
                vignetteImage.gameObject.SetActive(false);
            }
        }
    }

    public void SetLightShaftsEnable() {

        if (lightShafts) {
            lightShaftsEnable = PlayerPrefs.GetInt(lightShaftsPrefs);
            if (lightShaftsEnable == 1) {
                lightShafts.enabled = true;
            } else {
                lightShafts.enabled = false;
            }
        }
    }

}
