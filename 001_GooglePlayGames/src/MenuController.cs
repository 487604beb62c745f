/*
 * Animates a UI panel in and out by moving a shared time value. SwitchMenu flips Switch and
 * schedules each sub-menu to flip after its delay. Update then steps time toward the top of the
 * range when Switch is set, or toward 0 when it is clear, and Evaluate maps time through the
 * curves to scale, panel positions and CanvasGroup alpha. With the default fade curve the top of
 * the range is fully transparent, so a set Switch means hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class MenuController : MonoBehaviour {
    public GameObject disableParent;
    [System.Serializable]
    public class Animations {
        public RectTransform rect;
        [Header("Position")]
        public Vector3 startPos;
        public Vector3 newPos;
        [Header("Scale")]
        public Vector3 startScale;
        public Vector3 newScale;
        public AnimationCurve animCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 1f, 0f), new Keyframe(1f, 1f, 0f, 1f) });
    }
    [Header("Animations")]
    public List<Animations> animations = new List<Animations>();
    public AnimationCurve fadeCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 1f, 1f, 0f), new Keyframe(1f, 0f, 0f, 1f) });
    [Header("Fade")]
    CanvasGroup canvasGroup;
    bool Switch;
    public float time;
    float scale;
    float alpha;
    public bool switchOnAwake = true;
    public bool maxTimeOnAwake = true;
    public float speed = 1f;
    [Header("Scaling")]
    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 1f, 0f), new Keyframe(1f, 1f, 0f, 1f) });
    [System.Serializable]
    public class SubMenu {
        public MenuController controller;
        public float switchTime;
    }
    [Header("Sub Menu")]
    public List<SubMenu> subMenu = new List<SubMenu>();

    // Use this for initialization
    void Awake () {
        if (switchOnAwake)
            SwitchMenu();
        if (maxTimeOnAwake)
            time = fadeCurve.length / 2;
        else
            time = 0;
        canvasGroup = GetComponent<CanvasGroup>();
        alpha = canvasGroup.alpha;
	}

    void Update() {
        if (Switch) {
            if (time < fadeCurve.length / 2) {
                // Unscaled time keeps menus moving while Time.timeScale is 0.
                time += Time.unscaledDeltaTime * speed;
                Evaluate();
            }
            time = Mathf.Clamp(time, 0, fadeCurve.length / 2);
            
        } else if(time > 0) {
            time -= Time.unscaledDeltaTime * speed;
            Evaluate();
        }
        else {
            time = 0;
        }

        if (disableParent) {
            // The exact float comparison works because Clamp sets time exactly to the top of the
            // range once it is reached.
            if (time == fadeCurve.length / 2) {
                disableParent.SetActive(false);
            } else {
                disableParent.SetActive(true);
            }
        }
    }

    void Evaluate() {
        scale = scaleCurve.Evaluate(time);
        transform.localScale = new Vector3(scale, scale, scale);
        for (int i = 0; i < animations.Count; i++) {
            // Lerp runs from newPos at curve value 0 to startPos at 1.
            animations[i].rect.localPosition = Vector3.Lerp(animations[i].newPos, animations[i].startPos, animations[i].animCurve.Evaluate(time));
        }

        canvasGroup.alpha = fadeCurve.Evaluate(time) * alpha;
        
        
        // Clicks reach the panel only while Switch is clear, so a menu stops taking input on the
        // first frame it starts hiding.
        canvasGroup.blocksRaycasts = !Switch;
    }

    IEnumerator SwitchSubMenu(int index) {
        yield return new WaitForSecondsRealtime(subMenu[index].switchTime);
        subMenu[index].controller.SwitchMenu();
    }

    public void SwitchMenu() {
        Switch = !Switch;
        for (int i = 0; i < subMenu.Count; i++) {
            // Sub-menus are toggled, not set, so each one flips relative to its own current state.
            StartCoroutine(SwitchSubMenu(i));
        }
    }

    public void SetSwitch(bool menuSwitch) {
        Switch = menuSwitch;
    }

    [ContextMenu("Get Animations Properties")]
    public void GetAnimationsProperties() {
        for (int i = 0; i < animations.Count; i++) {
            if (animations[i].rect != null) {

                // Start and target get the same current values, so newPos must be edited
                // afterwards for the panel to move.
                animations[i].startPos = animations[i].rect.localPosition;
                animations[i].startScale = animations[i].rect.localScale;
                animations[i].newPos = animations[i].startPos;
                animations[i].newScale = animations[i].startScale;
            } else {
                Debug.Log("Animation element ("+i+") doesn't have Rect component");
            }
        }
    }
}
