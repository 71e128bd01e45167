using UnityEngine;

public class RegisterScript : MonoBehaviour
{
    [SerializeField]
    GameObject RegisterButton;
    RegisterButtonScript rb;

    [SerializeField]
    GameObject InfoWindowObj;
    StandardInfoWindow infoWindow;

    private void Awake()
    {
        // プレイヤーID 初期値 -1
        if (PlayerPrefs.GetInt("userid_key", -1) != -1)
        {
            Destroy(this.gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        rb = RegisterButton.GetComponent<RegisterButtonScript>();
        infoWindow = InfoWindowObj.GetComponent<StandardInfoWindow>();
    }

    // Update is called once per frame
    void Update()
    {
        // Removed only after success and once the player has closed the success message.
        if (rb.EndFlag && infoWindow.CloseFlag)
        {
            Destroy(this.gameObject);
        }
    }
}
