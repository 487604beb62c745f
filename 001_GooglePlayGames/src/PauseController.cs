/*
 * Drives a pause menu. Pause toggles paused, and Update eases Time.timeScale toward 0 or 1 and
 * scales the physics step with it. SwitchMenu toggles Switch, which drives time up to maxTime or
 * back to 0. Evaluate samples the scale, fade, blur and background curves at time and eases the
 * menu toward them. All easing uses unscaled time, so the menu still animates while the game is
 * frozen, and pauseMultiple fades every alpha in while paused and out otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PauseController : MonoBehaviour {

    public RectTransform rect;

    public bool paused;

    public float defaultFixedTime = 0.02f;
    public bool raycastTargetOnStart;
    public bool evaluateOnStart = true;

    public float maxTime = 2;
    public float speed;

    [Header("Scale Curve")]
    public AnimationCurve scaleCurve;
    public float scaleAmount;
    public float smooth = 5;

    [Header("Images Fade")]
    public Image[] images;
    public float[] imagesAlpha;
    public bool[] imagesRaycast;
    public Text[] texts;
    public float[] textsAlpha;
    public bool[] textsRaycast;
    public Image blurImage;
    public AnimationCurve fadeCurve;
    public AnimationCurve blurCurve;

    [Header("Background Image")]
    public Image backgroundImage;
    public AnimationCurve backgroundCurve;

    private bool Switch;
    private float time;
    private bool check;
    /// <summary>
    /// These are working copies of the inspector raycast flags. They are toggled at runtime, so
    /// imagesRaycast and textsRaycast keep their original values.
    /// </summary>
    private List<bool> ImagesRaycast = new List<bool>();
    private List<bool> TextsRaycast = new List<bool>();
    private bool pauseCheck;

    private float pauseMultiple = 1;

    void Awake()
    {
        // The copies are taken only once, so the inspector arrays must already be filled, for
        // example by the context menu helpers.
        ImagesRaycast.AddRange(imagesRaycast);
        TextsRaycast.AddRange(textsRaycast);

        if (raycastTargetOnStart)
        {
            check = true;
        }
        if (evaluateOnStart)
        {
            Evaluate();
        }
        if (paused)
        {
            pauseMultiple = 1;
            Time.timeScale = 0;
        }
    }

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
        if (paused)
        {
            pauseMultiple = Mathf.Lerp(pauseMultiple, 1, Time.unscaledDeltaTime * smooth);
            // Mathf.Lerp clamps its factor. With smooth 5 and a 0.02 s frame the factor is 0.1, so
            // timeScale goes 1, 0.9, 0.81 and only approaches 0.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0, Time.unscaledDeltaTime * smooth);
        }
        else
        {
            pauseMultiple = Mathf.Lerp(pauseMultiple, 0, Time.unscaledDeltaTime * smooth);
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.unscaledDeltaTime * smooth);
        }
        // At timeScale 0.9 and the default 0.02, the physics step becomes 0.018 s.
        Time.fixedDeltaTime = defaultFixedTime * Time.timeScale;
        if (Switch)
        {
            time += Time.unscaledDeltaTime * speed;
            time = Mathf.Clamp(time, 0, maxTime);
            Evaluate();
            // check is set after Evaluate, so that call still sees the old value and flips the
            // raycast flags only on the frame Switch changes.
            check = true;
        }
        else
        {
            if(time > 0)
            {
                // time can dip just below zero for one frame before the else branch resets it.
                time -= Time.unscaledDeltaTime * speed;
            }
            else
            {
                time = 0;
            }
            Evaluate();
            check = false;
        }
    }

    public void Pause()
    {
        paused = !paused;
        Evaluate();
    }

    /// <summary>
    /// Evaluate runs every frame and also from Pause and Awake. Each call moves scale and alphas
    /// only part of the way, so reaching a target takes many calls.
    /// </summary>
    void Evaluate()
    {
        float z = scaleCurve.Evaluate(time) * scaleAmount;
        rect.localScale = Vector3.Lerp(rect.localScale, new Vector3(z,z,z), Time.unscaledDeltaTime * smooth);
        for (int i = 0; i < images.Length; i++)
        {
            // The target alpha is fadeCurve at time times the stored alpha times pauseMultiple, so
            // an image shows only when both the menu curve and the pause allow it.
            images[i].color = Color.Lerp(images[i].color, new Color(images[i].color.r, images[i].color.g, images[i].color.b, fadeCurve.Evaluate(time) * imagesAlpha[i] * pauseMultiple), Time.unscaledDeltaTime * smooth);
            if (Switch)
            {
                // Only entries flagged in imagesRaycast toggle, and only while Switch and check
                // disagree.
                if(!check && imagesRaycast[i])
                {
                    ImagesRaycast[i] = !ImagesRaycast[i];
                }
            }
            else if (check && imagesRaycast[i])
            {
                ImagesRaycast[i] = !ImagesRaycast[i];
            }
            // Images accept clicks only while paused.
            if (paused)
            {
                images[i].raycastTarget = ImagesRaycast[i];
            }
            else
            {
                images[i].raycastTarget = false;
            }
        }    
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = Color.Lerp(texts[i].color, new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, fadeCurve.Evaluate(time) * textsAlpha[i] * pauseMultiple), Time.unscaledDeltaTime * smooth);
            if (Switch)
            {
                if (!check && textsRaycast[i])
                {
                    TextsRaycast[i] = !TextsRaycast[i];
                }
            }
            else if (check && textsRaycast[i])
            {
                TextsRaycast[i] = !TextsRaycast[i];
            }
            texts[i].raycastTarget = TextsRaycast[i];
            if (paused)
            {
                texts[i].raycastTarget = TextsRaycast[i];
            }
            else
            {
                texts[i].raycastTarget = false;
            }
        }
        // blurImage has no null check and must be assigned, while backgroundImage is optional.
        blurImage.color = Color.Lerp(blurImage.color, new Color(blurImage.color.r, blurImage.color.g, blurImage.color.b, blurCurve.Evaluate(time) * pauseMultiple), Time.unscaledDeltaTime * smooth);
        if (backgroundImage)
        {
            backgroundImage.color = Color.Lerp(backgroundImage.color, new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, backgroundCurve.Evaluate(time) * pauseMultiple), Time.unscaledDeltaTime * smooth);
        }
    }

    /// <summary>
    /// This editor helper fills images, imagesAlpha and imagesRaycast as parallel arrays from the
    /// children's current alpha and raycast settings.
    /// </summary>
    [ContextMenu("Get Images In Children")]
    public void GetImagesInChildren()
    {
        images = GetComponentsInChildren<Image>();
        imagesAlpha = new float[images.Length];
        imagesRaycast = new bool[images.Length];
        for (int i = 0; i < images.Length; i++)
        {
            imagesAlpha[i] = images[i].color.a;
            imagesRaycast[i] = images[i].raycastTarget;
        }
    }

    /// <summary>
    /// Does the same for the Text components under this object.
    /// </summary>
    [ContextMenu("Get Texts In Children")]
    public void GetTextsInChildren()
    {
        texts = GetComponentsInChildren<Text>();
        textsAlpha = new float[texts.Length];
        textsRaycast = new bool[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            textsAlpha[i] = texts[i].color.a;
            textsRaycast[i] = texts[i].raycastTarget;
        }
    }

    /// <summary>
    /// Only flips the direction; Update performs the animation.
    /// </summary>
    public void SwitchMenu()
    {
        Switch = !Switch;
    }
}
