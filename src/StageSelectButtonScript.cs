/*
 * Turns a button press into a flag that another script polls. ButtonPress sets pushFlag,
 * ButtonPush sets Flag unless a listed other button already has its Flag set, and Cancel clears
 * both. Each frame, the Button is disabled while any listed button has PushFlag set or a scene
 * change is in progress. Consumers such as CursorScript read Flag and reset it themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectButtonScript : MonoBehaviour
{
    [SerializeField]
    GameObject[] otherbutton;   // 他のコンポーネント取ってくる　ボタン１つなら他のcsで
    StageSelectButtonScript[] buttonScript;
    int num;                    // 他のボタンの数

    bool pushFlag;
    bool flag;                  // true:タップした false:してない
    Button button;

    public bool PushFlag { get { return pushFlag;} set { pushFlag = value; } }     // プロパティ
    public bool Flag { get { return flag; } set { flag = value; } }     //プロパティ
    // Start is called before the first frame update
    void Start()
    {
        pushFlag = false;
        flag = false;
        num = otherbutton.Length;
        buttonScript = new StageSelectButtonScript[num];
        for (int i = 0; i < num; i++)
        {
            buttonScript[i] = otherbutton[i].GetComponent<StageSelectButtonScript>();
        }
        button = GetComponent<Button>();
    }

    private void Update()
    {
        bool tempFlag = false;
        for (int i = 0; i < num; i++)
        {
            if (buttonScript[i].PushFlag)
            {
                tempFlag = true;
                break;
            }
        }
        // Another button's PushFlag disables this one, so only one of the group reacts to a press
        // at a time.
        if (tempFlag || ScenesManager.instance.IsChange)
        {
            button.enabled = false;
        }
        else if (!button.isActiveAndEnabled)
        {
            button.enabled = true;
        }
    }

    public void ButtonPress()
    {
        pushFlag = true;
    }
    public void Cancel()
    {
        flag = false;
        pushFlag = false;
    }

    public void ButtonPush()
    {
        for (int i = 0; i < num; i++)
        {
            // どこか子が押されているか調べる
            if (buttonScript[i].Flag)
            {
                return;     // 抜ける
            }
        }
        flag = true;
    }
}
