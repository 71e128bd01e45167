/*
 * One half of a paired on/off option button, for BGM or SE depending on the BGM field. The setting
 * is a PlayerPrefs float where 1.0 means on and 0.0 off, with 1.0 as the default. Start lights
 * this button when the stored value matches its role. Push on an unlit button writes its value and
 * saves. It then has SoundPlayer apply the volume, lights this button and toggles its partner.
 * Pressing an already lit button only plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionOnOffScript : MonoBehaviour
{
    [SerializeField]
    bool BGM = true;    // BGMかSEか（BGMの場合Trueにすること）
    [SerializeField]
    Sprite TrueSprite;
    [SerializeField]
    Sprite FalseSprite;
    [SerializeField]
    bool ON = true;     // オンオフボタンか(オンの場合はTrueにすること)
    [SerializeField]
    GameObject PAIRED;  // オンオフボタンペアのオブジェクト

    OptionOnOffScript pairedS;  // オンオフボタンペアのスクリプト
    string KEY;         // セーブデータにアクセスするときのキー
    Image image;
    bool ButtonFlag;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        pairedS = PAIRED.GetComponent<OptionOnOffScript>();
        
        if (BGM)
        {
            KEY = "bgm_key";
        }
        else
        {
            KEY = "se_key";
        }
        if (ON)
        {
            // Only an exact 1.0 lights the ON button and only an exact 0.0 lights the OFF button,
            // so any other stored value lights neither.
            if (PlayerPrefs.GetFloat(KEY, 1.0f) == 1.0f)
            {
                ButtonFlag = true;
            }
            else
            {
                ButtonFlag = false;
            }
        }
        else
        {
            if (PlayerPrefs.GetFloat(KEY,1.0f) == 0.0f)
            {
                ButtonFlag = true;
            }
            else
            {
                ButtonFlag = false;
            }
        }
        Change();
    }

    public void Push()
    {
        if (ButtonFlag == false)
        {
            if (ON)
            {
                PlayerPrefs.SetFloat(KEY, 1.0f);
            }
            else
            {
                PlayerPrefs.SetFloat(KEY, 0.0f);
            }
            ButtonFlag = true;
            PlayerPrefs.Save();
            SoundPlayer.instance.ChangeVolume();            // 音量反映
            Change();
            // ChangeFlag inverts the partner rather than clearing it, so the pair stays opposite
            // only while exactly one of the two is lit.
            pairedS.ChangeFlag();
        }
        // The sound plays on every press, including presses on the already lit button.
        SoundPlayer.instance.playSE("Sound/se/se_button_any");
    }

    public void ChangeFlag()
    {
        ButtonFlag = !ButtonFlag;
        Change();
    }

    void Change()
    {
        if(ButtonFlag == true)
        {
            image.sprite = TrueSprite;
        }
        else
        {
            image.sprite = FalseSprite;
        }
    }
}
