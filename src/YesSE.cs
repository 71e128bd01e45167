public class YesSE : UnityEngine.MonoBehaviour
{
    public YesSE()
    {
    }

    public void Push()
    {
        if (!ScenesManager.instance.IsChange)
        {
            SoundPlayer.instance.playSE("Sound/se/se_button_ok");
        }
    }
}
