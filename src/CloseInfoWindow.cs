/// <summary>
/// Forwards Close to the StandardInfoWindow on InfoWindowObj, found in Start, so Close called
/// before Start hits a null reference.
/// </summary>
public class CloseInfoWindow : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject InfoWindowObj;
    private StandardInfoWindow infoWindow;

    private void Start() {
        this.infoWindow = this.InfoWindowObj.GetComponent<StandardInfoWindow>();
    }

    public void Close() {
        this.infoWindow.CloseWindow();
    }
}
