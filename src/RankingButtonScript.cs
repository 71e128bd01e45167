/*
 * A paging button that knows two sibling buttons of the same type. ButtonPress and Cancel track a
 * held press in PushFlag. ButtonPush raises Flag only when neither sibling has raised its own.
 * Every frame, Update makes the button non-interactable while the info window is open, a
 * communication is running, a scene change is under way, or a sibling is being pressed.
 * HorizontalScrollController reads Flag to start a slide and clears it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingButtonScript : MonoBehaviour
{
    [SerializeField]
    private GameObject button1;

    private RankingButtonScript button1Script;

    [SerializeField]
    private GameObject button2;

    private RankingButtonScript button2Script;

    [SerializeField]
    private GameObject InfoWindowObj;

    private StandardInfoWindow siw;

    private bool pushFlag;

    public bool PushFlag
    {
        get { return pushFlag; }
        set { pushFlag = value; }
    }

    private bool flag;

    public bool Flag
    {
        get { return flag; }
        set { flag = value; }
    }

    private Button button;

    // Use this for initialization
    void Start()
    {
        pushFlag = false;
        flag = false;

        button1Script = button1.GetComponent<RankingButtonScript>();
        button2Script = button2.GetComponent<RankingButtonScript>();
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();

        button = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        // These global conditions take priority; while any of them holds, a sibling's state is not
        // even checked.
        if (siw.CloseFlag == false || CommunicationManager.IsCommunication || ScenesManager.instance.IsChange == true)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;

            // A sibling's held press, or a panel slide that set PushFlag on the siblings, blocks
            // this button so two pages can't be requested at once.
            if (button1Script.PushFlag || button2Script.PushFlag)
            {
                button.interactable = false;
            }
            else if (button.IsInteractable() == false)
            {
                button.interactable = true;
            }
        }
    }

    public void ButtonPress()
    {
        pushFlag = true;
    }


    public void Cancel()
    {
        pushFlag = false;
    }

    public void ButtonPush()
    {
        // Only one button in the group may hold Flag at a time; a push while a sibling's Flag is
        // up is ignored.
        if(button1Script.Flag == false && button2Script.Flag == false)
        {
            flag = true;
        }
    }
}
