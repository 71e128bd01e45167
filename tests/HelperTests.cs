using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void OnAndroidEscapeShowsTheQuitDialogAndItsPositiveButtonQuits()
    {
        Boot();
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        // Escape is ignored on the default platform; only Android opens the dialog.
        Assert.Null(Host.dialog);

        Host.platform = RuntimePlatform.Android;
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("確認", Host.dialog.title);
        Assert.Equal("アプリケーションを終了しますか?", Host.dialog.message);
        // The negative button's second entry is null. Pressing it must leave quitCount at 0.
        Assert.Equal(new object[] { "キャンセル", null }, Host.dialog.Button("negative"));
        Assert.Equal("終了", Host.dialog.Button("positive")[0]);
        Host.dialog.Press("negative");
        Assert.Equal(0, Host.quitCount);
        Host.dialog.Press("positive");
        Assert.Equal(1, Host.quitCount);
        NoErrors();
    }

    /// <summary>
    /// The builder is registered for scene index 2 and runs only when STAGE_SELECT loads that
    /// index. If it never runs, null is returned. Image is added before in_setup so setups can use
    /// it.
    /// </summary>
    static T Attach<T>(Action<GameObject> in_setup = null, Action<T> in_fields = null) where T : Component
    {
        T script = null;
        Host.RegisterScene(2, () =>
        {
            var go = Scenes.UI("Helper");
            go.AddComponent<Image>();
            in_setup?.Invoke(go);
            // AddComponent runs Awake immediately, so in_fields sets values after Awake but before
            // Start.
            script = go.AddComponent<T>();
            in_fields?.Invoke(script);
        });
        StartIn(Const.Constants.SCENE.STAGE_SELECT);
        return script;
    }

    /// <summary>
    /// Samples once after each frame, so the first value is already one frame in.
    /// </summary>
    static List<float> Over(int in_frames, Func<float> in_value)
    {
        var values = new List<float>();
        for (int i = 0; i < in_frames; i++) { Host.Frame(); values.Add(in_value()); }
        return values;
    }

    [Fact]
    public void BlinkScriptPingPongsItsAlphaBetweenItsMinimumAndOne()
    {
        // Alpha must sweep from minAlpha 0.4 up to 1 within 120 frames.
        var blink = Attach<BlinkScript>(null, b => Scenes.Set(b, "minAlpha", 0.4f));
        var alphas = Over(120, () => blink.GetComponent<Image>().color.a);
        Assert.InRange(alphas.Min(), 0.4f, 0.45f);
        Assert.InRange(alphas.Max(), 0.95f, 1f);
    }

    [Fact]
    public void ScaleAnimationAndShakeUpDownPulseAndBob()
    {
        // Both components sit on one object: scale pulses between 0.5 and 1, and y bobs within
        // ±20.
        var scale = Attach<ScaleAnimation>(go => go.AddComponent<ShakeUpDown>());
        var rect = scale.GetComponent<RectTransform>();
        var scales = Over(130, () => rect.localScale.x);
        Assert.InRange(scales.Min(), 0.5f, 0.52f);
        Assert.InRange(scales.Max(), 0.98f, 1f);
        var ys = Over(130, () => rect.anchoredPosition.y);
        Assert.InRange(ys.Min(), -20f, -19f);
        Assert.InRange(ys.Max(), 19f, 20f);
    }

    [Fact]
    public void ShakeYShakesAndReturnsWhereItBegan()
    {
        var shake = Attach<Shake>(go => go.GetComponent<RectTransform>().anchoredPosition = new Vector2(10f, 30f));
        var rect = shake.GetComponent<RectTransform>();
        shake.StartCoroutine(shake.ShakeY(0.5f));
        var ys = Over(20, () => rect.anchoredPosition.y);
        // A 0.5 shake swings y more than 10 either side of 30, then returns exactly to (10, 30).
        Assert.True(ys.Max() > 40f && ys.Min() < 20f);
        Host.Frames(20);
        Assert.Equal(new Vector2(10f, 30f), rect.anchoredPosition);
    }

    [Fact]
    public void ShakeUpDownButtonBobsOnlyWhileItsButtonIsNotPushed()
    {
        var bob = Attach<ShakeUpDownButton>(go =>
        {
            go.AddComponent<Button>();
            var window = Scenes.Window("Window", null);
            var ranking = go.AddComponent<RankingButtonScript>();
            // Set returns its target, which lets the three fields be chained. Both buttons point
            // at this object.
            Scenes.Set(Scenes.Set(Scenes.Set(ranking, "button1", go), "button2", go), "InfoWindowObj", window);
        });
        var rect = bob.GetComponent<RectTransform>();
        Host.Frames(10);
        Assert.NotEqual(0f, rect.anchoredPosition.y);
        // While PushFlag is set the bob must hold its y.
        bob.GetComponent<RankingButtonScript>().PushFlag = true;
        float held = rect.anchoredPosition.y;
        Host.Frames(10);
        Assert.Equal(held, rect.anchoredPosition.y);
    }

    [Fact]
    public void InitPosControllerMovesItsObjectOffScreenToItsSide()
    {
        var init = Attach<InitPosController>(go =>
        {
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 100f);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(5f, 7f);
        }, script => Scenes.Set(script, "right", true));
        // Moved right by 1080 plus half its width: 5 + 1080 + 100 = 1185, with y kept at 7.
        Assert.Equal(new Vector2(5f + 1080f + 100f, 7f), init.GetComponent<RectTransform>().anchoredPosition);

        var left = Attach<InitPosController>(go => go.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 100f));
        // From x 0 on the left side: -(1080 + 100) = -1180.
        Assert.Equal(-1180f, left.GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Fact]
    public void SafeAreaBoundsClampsItsAnchorsIntoTheSafeArea()
    {
        var safe = Attach<SafeAreaBounds>(go =>
        {
            go.GetComponent<RectTransform>().anchorMin = new Vector2(-0.5f, 0.2f);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.7f, 1.5f);
        });
        var rect = safe.GetComponent<RectTransform>();
        // Out-of-range anchors are clamped to 0 and 1 here; in-range ones are left as they were.
        Assert.Equal(new Vector2(0f, 0.2f), rect.anchorMin);
        Assert.Equal(new Vector2(0.7f, 1f), rect.anchorMax);
    }

    [Fact]
    public void IsRenderedKeepsTheColliderOnOnlyWhileTheMainCameraRendersIt()
    {
        Camera main = null;
        Host.RegisterScene(2, () =>
        {
            main = Scenes.Tagged("Main Camera", "MainCamera").AddComponent<Camera>();
            // A second camera is present. Disabling only the main camera must still turn the
            // colliders off, so this camera does not count.
            Scenes.Tagged("EventCamera", "EventCamera").AddComponent<Camera>();
            var box = Scenes.Object("Box");
            box.AddComponent<MeshRenderer>();
            box.AddComponent<BoxCollider>();
            box.AddComponent<IsRendered>();
            var parent = Scenes.Object("Parent");
            parent.AddComponent<BoxCollider>();
            // IsRenderedParent on the child toggles the collider on its parent.
            var child = Scenes.Object("Model", parent.transform);
            child.AddComponent<MeshRenderer>();
            child.AddComponent<IsRenderedParent>();
        });
        StartIn(Const.Constants.SCENE.STAGE_SELECT);
        Host.Frame();
        var box = GameObject.Find("Box").GetComponent<BoxCollider>();
        var parent = GameObject.Find("Parent").GetComponent<BoxCollider>();
        Assert.True(box.enabled && parent.enabled);
        main.enabled = false;
        Host.Frames(2);
        Assert.False(box.enabled || parent.enabled);
        main.enabled = true;
        Host.Frames(2);
        Assert.True(box.enabled && parent.enabled);
        NoErrors();
    }

    [Fact]
    public void SetupLightmapAppliesTheLightmapsAndItsRenderersParameters()
    {
        MeshRenderer model = null;
        Host.RegisterScene(2, () =>
        {
            var stage = Scenes.Object("Stage");
            model = Scenes.Object("Model", stage.transform).AddComponent<MeshRenderer>();
            // Setup reads the renderer's values here. Setting -1 afterwards checks that a later
            // apply restores index 0.
            model.lightmapIndex = 0;
            model.lightmapScaleOffset = Vector4.zero;
            var setup = Scenes.Set(stage.AddComponent<SetupLightmap>(), "stageNum", 2);
            setup.Setup();
            model.lightmapIndex = -1;
        });
        StartIn(Const.Constants.SCENE.STAGE_SELECT);
        Assert.Equal(0, model.lightmapIndex);
        Assert.Single(LightmapSettings.lightmaps);
        Assert.NotNull(LightmapSettings.lightmaps[0].lightmapColor);
        Assert.NotNull(LightmapSettings.lightmaps[0].lightmapDir);
        Assert.NotNull(RenderSettings.customReflection);
        NoErrors();
    }
}
