/*
 * Fades its image's alpha from 1 to 0 and back every 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditButtonLight : MonoBehaviour
{
    private Image image;

    /* コールバック
     * **********
     */
    void Start ()
    {
        image = GetComponent<Image>();
    }
	
	void Update ()
    {
        image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - Mathf.PingPong(Time.time, 1.0f));
    }
}
