/*
 * Applies two saved settings, each from 0 to 1, to on-screen controls. One setting scales
 * sizeTarget evenly on both axes. The other sets the alpha of every listed image and of the
 * joystick's normal colour. Each saved value is mapped through Mathf.Lerp between the x and y of
 * its range. Awake loads both values and shows them on the sliders when they are assigned.
 * SetSizePrefs and SetAlphaPrefs save a new value and apply it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class ButtonPrefs : MonoBehaviour {

    [Header("Size")]
    public string sizePrefs = "SizePrefs";
    public RectTransform sizeTarget;
    public Vector2 sizeLerp = new Vector2(0.85f, 1.25f);
    public Slider sizeSlider;

    [Header("Alpha")]
    public string alphaPrefs = "AlphaPrefs";
    public Image[] alphaTarget;
    public SensitiveJoystick joystick;
    public Vector2 alphaLerp = new Vector2(0.85f, 1.25f);
    public Slider alphaSlider;

    private float newSize;
    private float newAlpha;

    void Awake()
    {
        // Loading Size Prefs
        if (sizeSlider != null)
        {
            sizeSlider.value = PlayerPrefs.GetFloat(sizePrefs);
        }
        // A key that was never saved reads as 0, so the scale starts at sizeLerp.x. With the
        // defaults, a saved 0.5 gives 0.85 + 0.5 × 0.4 = 1.05.
        newSize = Mathf.Lerp(sizeLerp.x, sizeLerp.y, PlayerPrefs.GetFloat(sizePrefs));
        sizeTarget.localScale = new Vector2(newSize, newSize);

        // Loading Alpha Prefs
        if (alphaSlider != null)
        {
            alphaSlider.value = PlayerPrefs.GetFloat(alphaPrefs);
        }
        newAlpha = Mathf.Lerp(alphaLerp.x, alphaLerp.y, PlayerPrefs.GetFloat(alphaPrefs));
        for (int i = 0; i < alphaTarget.Length; i++)
        {
            Color colorPref = alphaTarget[i].color;
            // Only alpha is replaced, so each image keeps its own RGB.
            alphaTarget[i].color = new Color(colorPref.r, colorPref.g, colorPref.b, newAlpha);
        }
        if (joystick != null)
        {
            Color joystickColor = joystick.normalColor;
            joystick.normalColor = new Color(joystickColor.r, joystickColor.g, joystickColor.b, newAlpha);
        }
    }

    // Saving new size prefs
    public void SetSizePrefs(float value)
    {
        PlayerPrefs.SetFloat(sizePrefs, value);
        // This uses the same mapping as Awake, so the slider's 0 to 1 value drives the scale live.
        newSize = Mathf.Lerp(sizeLerp.x, sizeLerp.y, value);
        sizeTarget.localScale = new Vector2(newSize, newSize);
    }

    // Saving new alpha prefs
    public void SetAlphaPrefs(float value)
    {
        PlayerPrefs.SetFloat(alphaPrefs, value);
        // Mathf.Lerp clamps its t to 0..1, so a value outside that range acts like the nearest
        // end.
        newAlpha = Mathf.Lerp(alphaLerp.x, alphaLerp.y, value);
        for (int i = 0; i < alphaTarget.Length; i++)
        {
            Color colorPref = alphaTarget[i].color;
            alphaTarget[i].color = new Color(colorPref.r, colorPref.g, colorPref.b, newAlpha);
        }
        if (joystick != null)
        {
            Color joystickColor = joystick.normalColor;
            joystick.normalColor = new Color(joystickColor.r, joystickColor.g, joystickColor.b, newAlpha);
        }
    }
}
