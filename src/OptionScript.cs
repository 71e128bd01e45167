using UnityEngine;

/// <summary>
/// Opens the option window when its button reports a tap, then clears the tap so it opens once per
/// tap.
/// </summary>
public class OptionScript : MonoBehaviour
{
    [SerializeField]
    GameObject OptionWindow;
    StandardInfoWindow window;

    StageSelectButtonScript btnScript;
    // Start is called before the first frame update
    void Start()
    {
        btnScript = GetComponent<StageSelectButtonScript>();
        window = OptionWindow.GetComponent<StandardInfoWindow>();

    }

    // Update is called once per frame
    void Update()
    {
        if (btnScript.Flag)
        {
            window.OpenWindow(false);
            btnScript.Flag = false;
        }
    }
}
