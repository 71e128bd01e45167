/*
 * Handles the retry button of an info window: it reruns user registration when the error image is
 * shown, and otherwise closes the window.
 */
using UnityEngine;
using UnityEngine.UI;


public class ErrorRetryCom : MonoBehaviour
{
    [SerializeField]
    GameObject RegisterButtonObj;
    RegisterButtonScript rb;

    [SerializeField]
    GameObject InfoTextBox;
    InfoText it;

    CloseInfoWindow ciw;

    // Start is called before the first frame update
    void Start()
    {
        rb = RegisterButtonObj.GetComponent<RegisterButtonScript>();
        it = InfoTextBox.GetComponent<InfoText>();
        ciw = GetComponent<CloseInfoWindow>();
    }

    public void RetryCom()
    {
        // RegisterButtonScript passes 1 to ChangeSprite when communication fails, which is the
        // case retried here.
        if (it.imageIdx() == 1)
        {
            rb.RegisterUserFunc();
        }
        else
        {
            ciw.Close();
        }
    }
}
