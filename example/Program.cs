// The host's part for the start: boots the engine stand-in (RuntimeInitializer creates the managers), builds the
// logo scene, runs frames until the title scene is loaded, and prints what happened.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        // Captured by the scene builder so the frame check below can read the Image made when
        // scene 0 is built; it stays null until then.
        Image logo = null;
        Host.RegisterScene(0, () =>
        {
            var camera = new GameObject("UICamera");
            camera.AddComponent<Camera>();
            camera.transform.tag = "UICamera";
            var back = new GameObject("LogoBack");
            back.AddComponent<Image>();
            var logoObj = new GameObject("Logo");
            logo = logoObj.AddComponent<Image>();
            logoObj.transform.SetParent(back.transform, false);
            back.AddComponent<BradanorLogoBack>();
        });

        Host.Boot();
        Console.WriteLine("booted; objects kept across scenes:");
        foreach (var name in new[] { "FadeManager", "SceneManager", "SoundManager", "AdManager", "CommunicationManager" })
        {
            Console.WriteLine("  " + name + (GameObject.Find(name) != null ? " created" : " MISSING"));
        }

        float lastShown = -1f;
        bool title = Host.RunUntil(() =>
        {
            // The null test covers the frames before scene 0 is built; the bool test is false once
            // the Image object has been destroyed, and alpha then falls back to 0.
            float alpha = logo != null && logo ? logo.color.a : 0f;
            // Prints when alpha has moved by at least 0.25 since the last print, or when it first
            // reaches 1. Because lastShown starts at -1, frame 1 with alpha 0 prints (a change of
            // 1). After that, 0.3 prints but 0.5 does not (a change of 0.2).
            if (Host.frameCount > 0 && logo && (Math.Abs(alpha - lastShown) >= 0.25f || (alpha == 1f && lastShown != 1f)))
            {
                Console.WriteLine($"frame {Host.frameCount,4}: logo alpha {alpha:F2}");
                lastShown = alpha;
            }
            return Host.activeScene == 1;
        }, 1200);
        Console.WriteLine(title ? $"frame {Host.frameCount,4}: title scene (1) loaded" : "the title scene was not reached");
        Host.RunUntil(() => !ScenesManager.instance.IsChange, 600);
        Console.WriteLine($"frame {Host.frameCount,4}: the white mask has opened on the title");
        Console.WriteLine("sounds played: " + string.Join(", ", Host.Played));
        // Exit code 0 needs both the title scene and an empty Host.errors, the list to which
        // Engine.Report adds each exception thrown by a message or a coroutine.
        return title && Host.errors.Count == 0 ? 0 : 1;
    }
}
