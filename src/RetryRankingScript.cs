/*
 * Handles Retry after a failed ranking download. It disables itself and the No button, closes the
 * info window and waits for it to finish, then runs the top-50 request. Afterwards it re-enables
 * both buttons and either reopens the window on error or reloads both ranking lists for the
 * current stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RetryRankingScript : MonoBehaviour
{
    [SerializeField]
    private GameObject InfoWindowObj;

    private StandardInfoWindow siw;

    [SerializeField]
    private GameObject NO_Obj;

    private Button noButton;

    [SerializeField]
    private GameObject ContentMain;

    private ScrollController scMain;

    [SerializeField]
    private GameObject ContentSub;

    private ScrollController scSub;

    private Button button;

    // Use this for initialization
    void Start()
    {
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();
        noButton = NO_Obj.GetComponent<Button>();
        button = GetComponent<Button>();
        scMain = ContentMain.GetComponent<ScrollController>();
        scSub = ContentSub.GetComponent<ScrollController>();
    }

    public void RetryCom()
    {
        StartCoroutine(GetTop50());
    }

    private IEnumerator GetTop50()
    {
        // Both buttons stay disabled through the close and the request so it can't be started twice.
        noButton.interactable = false;
        button.interactable = false;

        siw.CloseWindow();

        // The request only starts once the window reports closed.
        while (siw.CloseFlag != true)
        {
            yield return null;
        }

        // The coroutine waits for the request to finish before it reads IsError.
        yield return CommunicationManager.instance.GetTop50();

        noButton.interactable = true;
        button.interactable = true;

        if (CommunicationManager.IsError)
        {
            siw.OpenWindow(true);
        }
        else
        {
            // The window may have opened again during the request, so it is closed again before
            // the lists are refreshed.
            if (siw.CloseFlag == false)
            {
                siw.CloseWindow();
            }

            scMain.LoadRanking(InfoHolder.StageNumber);
            scSub.LoadRanking(InfoHolder.StageNumber);
        }
    }
}
