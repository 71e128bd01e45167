/// <summary>
/// Plays the "no" button sound on Push unless ScenesManager reports a scene change in progress.
/// </summary>
public class NoSE : UnityEngine.MonoBehaviour
{
    public void Push()
    {
        if (!ScenesManager.instance.IsChange)
        {
            SoundPlayer.instance.playSE("Sound/se/se_button_no");
        }
    }
}
