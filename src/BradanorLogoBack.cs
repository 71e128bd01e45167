/*
 * Shows a logo once Unity's splash screen has finished. It waits for SplashScreen.isFinished,
 * turns the background white, fades the child logo in over one second, holds it for one second,
 * and fades it out over one second. Then it asks ScenesManager once to change to the title scene.
 * A single ratio drives every phase: each frame it grows by Time.deltaTime / ANIM_TIME, and it is
 * reset to zero on every state change. oneFlag stops the scene change from being requested again
 * on later frames.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class BradanorLogoBack : MonoBehaviour
{
    Image image;
    GameObject Logo;
    Image logoImg;

    float ratio;
    const float ANIM_TIME = 1.0f;
    enum STATE
    {
        SPLASHSCREEN, 
        LOGO_PLUS,
        LOGO_STOP,
        LOGO_MINUS,
    };
    STATE state;
    bool oneFlag;


    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        // The logo must be the first child (index 0) of this object.
        Logo = this.transform.GetChild(0).gameObject;
        logoImg = Logo.GetComponent<Image>();
        // The logo starts fully transparent so only the background shows until the splash screen
        // ends.
        logoImg.color = new Color(1f,1f,1f,0f);             // ロゴを消す

        ratio = 0.0f;
        state = STATE.SPLASHSCREEN;
        oneFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        // ratio keeps growing during SPLASHSCREEN too, which is why the switch to LOGO_PLUS resets
        // it to 0.
        ratio += Time.deltaTime / ANIM_TIME;

        switch (state)
        {
            // Splash画像を出す
            case STATE.SPLASHSCREEN:
                if (SplashScreen.isFinished)
                {
                    state = STATE.LOGO_PLUS;
                    ratio = 0f;
                    image.color = Color.white;                      // 背景を白に
                    logoImg.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, ratio));
                }
                break;

            // ロゴを出す
            case STATE.LOGO_PLUS:
                logoImg.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, ratio));
                if(ratio >= 1.0f)
                {
                    state = STATE.LOGO_STOP;
                    ratio = 0f;
                }
                break;

            case STATE.LOGO_STOP:
                if (ratio >= 1.0f)
                {
                    state = STATE.LOGO_MINUS;
                    ratio = 0.0f;
                }
                break;

            // ロゴを消す
            case STATE.LOGO_MINUS:
                // Mathf.Lerp clamps its t, so once ratio passes 1 the alpha stays at 0 on every
                // later frame.
                logoImg.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, ratio));
                // LOGO_MINUS is never left, so without oneFlag the scene change would be requested
                // every frame after the fade ends.
                if (ratio >= 1.0f && oneFlag == false)
                {
                    ScenesManager.instance.SceneChangeLogo_Title();
                    oneFlag = true;
                }
                break;
        }

    }
}
