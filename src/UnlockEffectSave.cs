/*
 * Closes the info window and records that the unlock animation has been seen, then saves the
 * change.
 */
using UnityEngine;

public class UnlockEffectSave : MonoBehaviour
{
    [SerializeField]
    GameObject InfoWindowObj;
    StandardInfoWindow infoWindow;

    // Start is called before the first frame update
    void Start()
    {
        infoWindow = InfoWindowObj.GetComponent<StandardInfoWindow>();
    }

    public void CloseAndSave()
    {
        infoWindow.CloseWindow();

        // This sets unlock_effect_key one past unlock_stage_key (3 unlocked gives 4), so
        // StageLockScript will not replay the animation for stages already unlocked.
        PlayerPrefs.SetInt("unlock_effect_key", PlayerPrefs.GetInt("unlock_stage_key", 2)+1);
        PlayerPrefs.Save();

        Debug.Log("アンロックしたステージ : " + PlayerPrefs.GetInt("unlock_stage_key", -1));
        Debug.Log("アンロック演出をみていないステージ : " + PlayerPrefs.GetInt("unlock_effect_key", -1));

    }
}
