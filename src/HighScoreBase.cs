/*
 * Gathers the HighScoreScript on every child except the last and forwards each stage change to all
 * of them, so every digit switches stage together.
 */
using UnityEngine;

public class HighScoreBase : MonoBehaviour
{
    private HighScoreScript[] hssArray;

    void Awake()
    {
        // The last child is left out; every other child must carry a HighScoreScript.
        hssArray = new HighScoreScript[transform.childCount-1];

        for (int i = 0; i < transform.childCount -1; i++)
        {
            hssArray[i] = transform.GetChild(i).gameObject.GetComponent<HighScoreScript>();
        }
    }

    public void ChangeStageHiscores(int in_stageNum)
    {
        for (int i = 0; i < transform.childCount - 1; i++)
        {
            hssArray[i].ChangeStageHighScore(in_stageNum);
        }
    }
}
