/*
 * Drives MenuController, ExitMenu, OpenURL and CaptureScreenshot through EngineHost frames and
 * checks what they visibly do. The checks cover a menu fade that keeps moving with time scale at
 * zero, the back key opening and closing the exit menu, quitting, opening a URL, and numbered
 * screenshot files backed by a saved counter.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void J13_Menus_SwitchMenuFadesOutOnUnscaledTimeAndSubMenuFollows()
    {
        MenuController menu = Make<MenuController>("Menu");
        menu.switchOnAwake = false;
        menu.maxTimeOnAwake = false;
        menu.disableParent = new GameObject("Blocker");
        MenuController sub = Make<MenuController>("Sub");
        sub.switchOnAwake = false;
        sub.maxTimeOnAwake = false;
        menu.subMenu.Add(new MenuController.SubMenu { controller = sub, switchTime = 0.25f });
        RectTransform rect = Make<RectTransform>("Panel", menu);
        menu.animations.Add(new MenuController.Animations { rect = rect, newPos = new Vector3(0, 100, 0) });
        EngineHost.Frame();
        // Time scale is set to zero only after the first frame, so the fade checked below can
        // advance only if it runs on unscaled time.
        Time.timeScale = 0;

        menu.SwitchMenu();
        EngineHost.Frame(30);
        CanvasGroup group = menu.GetComponent<CanvasGroup>();
        // After 30 frames, alpha, scale and the panel's move from y 0 to y 100 should all be near
        // halfway. Raycasts on the menu and its sub-menu should be off, and the blocker should
        // still be active.
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        Assert.InRange(menu.transform.localScale.x, 0.45f, 0.55f);
        Assert.InRange(rect.localPosition.y, 45, 55);
        Assert.False(group.blocksRaycasts);
        Assert.True(menu.disableParent.activeSelf);
        Assert.False(sub.GetComponent<CanvasGroup>().blocksRaycasts);

        // After 31 more frames the fade has ended, and only then is the blocker deactivated.
        EngineHost.Frame(31);
        Assert.Equal(0, group.alpha, 3);
        Assert.False(menu.disableParent.activeSelf);
    }

    [Fact]
    public void J13_Menus_BackKeyTogglesExitMenuExitUrlAndScreenshots()
    {
        ExitMenu e = Make<ExitMenu>();
        e.exitMenu = Make<MenuController>("Exit");
        GameObject shown = e.exitMenu.disableParent = new GameObject("B");
        OpenURL u = Make<OpenURL>();
        u.url = "https://x.io";
        CaptureScreenshot c = Make<CaptureScreenshot>();
        c.fileName = "Shot ";
        EngineHost.Frame();
        // The key is queued before a frame, so it counts as one press during that frame.
        Input.keysDown.Add(KeyCode.Escape);
        EngineHost.Frame();
        Assert.False(shown.activeSelf);
        EngineHost.Frame(30);
        Input.keysDown.Add(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(shown.activeSelf);
        EngineHost.Frame(60);
        Input.keysDown.Add(KeyCode.Escape);
        EngineHost.Frame(61);
        // The blocker should be off after the first press, on after the second, and off again 61
        // frames after the third.
        Assert.False(shown.activeSelf);
        e.Exit();
        Assert.True(EngineHost.quit);
        u.URL();
        Assert.Equal(u.url, Application.openedURL);
        // Captures go to a fresh temp directory so their files can be checked and deleted
        // afterwards. The old path is restored before the assertions.
        string old = Application.persistentDataPath, dir = Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // With the counter at 4, two captures should write "Shot (4)" and "Shot (5)" and leave the
        // counter at 6.
        PlayerPrefs.SetInt("Screenshot", 4);
        c.Capture();
        c.Capture();
        Application.persistentDataPath = old;
        Assert.True(File.Exists(Path.Combine(dir, "Shot (4)")) && File.Exists(Path.Combine(dir, "Shot (5)")));
        Assert.Equal(6, PlayerPrefs.GetInt("Screenshot"));
        Directory.Delete(dir, true);
    }
}
