/*
 * Pulls a RectTransform's anchors inside the device safe area once, in Start. Screen.safeArea is
 * converted from pixels to 0..1 fractions, and each anchor is clamped into that range. Anchors
 * already inside are left unchanged. Later changes to the safe area are not reapplied.
 */
using UnityEngine;

public class SafeAreaBounds : MonoBehaviour {

    RectTransform target;

    // Use this for initialization
    void Start() {
        target = GetComponent<RectTransform>();
        ApplySafeArea();
    }

    void ApplySafeArea() {
        Rect safeArea = Screen.safeArea;

        // Convert safe area rectangle from absolute pixels to normalised anchor coordinates
        Vector2 anchorMin = safeArea.position;
        Vector2 anchorMax = safeArea.position + safeArea.size;
        // Example: a 1125x2436 screen with a safe area from y 102 to 2304 gives an anchor range of
        // about 0.042 to 0.946 on Y. Full-stretch anchors (0,0)-(1,1) then become
        // (0,0.042)-(1,0.946).
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        target.anchorMin = new Vector2(
          Mathf.Clamp(target.anchorMin.x, anchorMin.x, anchorMax.x),
          Mathf.Clamp(target.anchorMin.y, anchorMin.y, anchorMax.y));

        target.anchorMax = new Vector2(
          Mathf.Clamp(target.anchorMax.x, anchorMin.x, anchorMax.x),
          Mathf.Clamp(target.anchorMax.y, anchorMin.y, anchorMax.y));
    }
}
