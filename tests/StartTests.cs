/*
 * Boots the game with scene 0 registered as the logo and checks what the boot creates: the scene,
 * ad and communication managers, the routing of the BGM sources to the "BGM" mixer group, and the
 * ad plugin calls in order. It then follows the logo as it fades in and out, and checks that the
 * white mask covers the change to scene 1 until the change ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootCreatesTheManagersAndTheLogoFadesIntoTheTitle()
    {
        Host.RegisterScene(0, Scenes.Logo);
        Host.Boot();
        Host.Frame();

        var mask = GameObject.Find("FadeManager").transform.GetChild(0).GetComponent<MaskScript>();
        Assert.NotNull(mask);
        Assert.NotNull(ScenesManager.instance);
        Assert.NotNull(AdManager.instance);
        var bgm = new[] { "BGM_CREDIT", "BGM_MAINGAME_1", "BGM_MAINGAME_2", "BGM_MAINGAME_3", "BGM_MENU", "BGM_TITLE" };
        Assert.All(bgm, name => Assert.Equal("BGM", GameObject.Find(name).GetComponent<AudioSource>().outputAudioMixerGroup.name));
        // The calls must appear in exactly this order.
        Assert.Equal(new[] { "registerFullScreen,YOUR_PARTNER_ID,,", "addObserver,AdManager", "start," }, IMobileSdkAdsUnityPlugin.calls);
        var canvas = CommunicationManager.instance.transform.GetChild(0);
        Assert.NotNull(canvas.GetComponent<Canvas>());
        Assert.Equal("panel", canvas.GetChild(0).name);
        Assert.NotNull(canvas.GetChild(1).GetComponent<Text>());

        var logo = GameObject.Find("LogoBack/Logo").GetComponent<Image>();
        Assert.Equal(0f, logo.color.a);
        Until(() => logo.color.a == 1f, 120);
        Until(() => logo.color.a == 0f, 240);
        Assert.Equal(0, Host.activeScene);
        // The mask shows only after the logo has faded out, and it stays shown until IsChange
        // clears.
        Until(() => mask.gameObject.activeInHierarchy, 10);
        Assert.Equal(Color.white, mask.GetComponent<SpriteRenderer>().color);
        Until(() => Host.activeScene == 1, 120);
        Until(() => !ScenesManager.instance.IsChange, 120);
        Assert.False(mask.gameObject.activeInHierarchy);
        Assert.Null(GameObject.Find("LogoBack"));
        Assert.NotNull(GameObject.Find("SoundManager"));
        NoErrors();
    }
}
