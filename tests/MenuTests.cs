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
        EngineHost.Frame();
        Time.timeScale = 0;

        menu.SwitchMenu();
        EngineHost.Frame(30);
        CanvasGroup group = menu.GetComponent<CanvasGroup>();
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        Assert.False(group.blocksRaycasts);
        Assert.True(menu.disableParent.activeSelf);
        Assert.False(sub.GetComponent<CanvasGroup>().blocksRaycasts);

        EngineHost.Frame(31);
        Assert.Equal(0, group.alpha, 3);
        Assert.False(menu.disableParent.activeSelf);
    }
}
