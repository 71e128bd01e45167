/*
 * In Awake, builds fifty ranking rows under this object entirely in code and fills them with
 * placeholder data. Each row has a rank label, a player name, eight score-digit images, a "g"
 * suffix image and a separator bar. LoadRanking parses CommunicationManager.RankingData into five
 * per-stage arrays. ChangeStage then writes the chosen stage's names and scores into the rows and
 * marks rows whose id equals the saved user id. Update hides names while a request or scene change
 * is running and pulses the marked rows between white and red.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;

public class ScrollController : MonoBehaviour
{
    [SerializeField]
    private SpriteAtlas atlas;

    [SerializeField]
    private Sprite barSprite;

    private const int RANK_MAX = 50;
    private const int SCORE_DIGIT = 8;

    /// <summary>
    /// Each stage array is a flat list of name, id and score triples: entry i uses indices 3i, 3i+1
    /// and 3i+2.
    /// </summary>
    private string[] stage1;
    private string[] stage2;
    private string[] stage3;
    private string[] stage4;
    private string[] stage5;

    /// <summary>
    /// Each row's children must stay in creation order: child 0 is the name, children 1–8 are the
    /// score digits starting with the ones place, child 9 is the "g" image and child 10 is the bar.
    /// </summary>
    private GameObject[] prefab;
    /// <summary>
    /// Rows whose id matched the saved user id; these rows pulse in Update.
    /// </summary>
    private bool[] effectFlag;
    private Text[] prefText;
    private Text[] playerText;
    private Image[][] scoreImg;
    private Image[] gImg;

    /// <summary>
    /// True from Awake until the first frame with no scene change in progress; while it is set,
    /// names stay hidden.
    /// </summary>
    private bool isRankChange;

    private void Awake()
    {
        // The placeholder uses the server's layout: entries are "name,id,score," and stages are
        // separated by an empty field, so splitting on ",," gives five stage blocks. The first
        // block holds 51 entries and the others 50, so every stage has at least the 150 fields
        // ChangeStage reads.
        string testData = "NoData,-1,0,";
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < RANK_MAX; j++)
            {
                testData += "NoData,-1,0,";
            }

            testData += ",";
        }
        for (int i = 0; i < RANK_MAX; i++)
        {
            testData += "NoData,-1,0,";
        }

        string[] value = System.Text.RegularExpressions.Regex.Split(testData, ",,");


        stage1 = value[0].Split(',');
        stage2 = value[1].Split(',');
        stage3 = value[2].Split(',');
        stage4 = value[3].Split(',');
        stage5 = value[4].Split(',');

        prefab = new GameObject[RANK_MAX];
        effectFlag = new bool[RANK_MAX];

        // Unity's built-in Arial font is used for all row text.
        Font ArialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
        prefText = new Text[RANK_MAX];
        playerText = new Text[RANK_MAX];
        scoreImg = new Image[RANK_MAX][];
        gImg = new Image[RANK_MAX];

        for (int i = 0; i < RANK_MAX; i++)
        {
            scoreImg[i] = new Image[SCORE_DIGIT];

            prefab[i] = new GameObject("ScrollPrefab" + (i + 1));
            effectFlag[i] = false;
            RectTransform prefabRect = prefab[i].AddComponent<RectTransform>();
            prefabRect.sizeDelta = new Vector2(648, 192);
            prefabRect.SetParent(this.transform, false);

            Text text = prefab[i].AddComponent<Text>();
            text.font = ArialFont;
            text.fontSize = 50;
            // The rank label is the 1-based position followed by 位.
            text.text = (i + 1) + "位";

            GameObject nameObj = new GameObject("PlayerName" + (i + 1));
            RectTransform nameRect = nameObj.AddComponent<RectTransform>();
            // The object has no parent yet, so this position becomes its local offset from the row
            // once SetParent is called with worldPositionStays false.
            nameRect.position = new Vector3(130, 40, 0);
            nameRect.sizeDelta = new Vector2(480, 56);

            Text playerNameText = nameObj.AddComponent<Text>();
            playerNameText.font = ArialFont;
            playerNameText.fontSize = 50;
            playerNameText.text = "NoData";
            // The name starts fully transparent; Update restores its alpha once no request or
            // scene change is running.
            playerNameText.color = new Color(playerNameText.color.r, playerNameText.color.g, playerNameText.color.g, 0);

            nameRect.SetParent(prefab[i].transform, false);

            GameObject[] scoreObj = new GameObject[SCORE_DIGIT];
            scoreObj[0] = new GameObject("Score1_" + (i + 1));
            scoreObj[1] = new GameObject("Score10_" + (i + 1));
            scoreObj[2] = new GameObject("Score100_" + (i + 1));
            scoreObj[3] = new GameObject("Score1000_" + (i + 1));
            scoreObj[4] = new GameObject("Score10000_" + (i + 1));
            scoreObj[5] = new GameObject("Score100000_" + (i + 1));
            scoreObj[6] = new GameObject("Score1000000_" + (i + 1));
            scoreObj[7] = new GameObject("Score10000000_" + (i + 1));
            GameObject gObj = new GameObject("ScoreG_" + (i + 1));

            for (int j = 0; j < SCORE_DIGIT; j++)
            {
                RectTransform obj = scoreObj[j].AddComponent<RectTransform>();
                // Digits run right to left, 40 units apart: the ones place at x 260 and the
                // ten-millions place at x -20. The "g" suffix sits at 300, to the right of the
                // ones place.
                obj.position = new Vector3(260 - j * 40, -26, 0);
                obj.sizeDelta = new Vector2(40, 52);

                scoreObj[j].AddComponent<Image>();
                // The place value 10^j is passed as Digit, so j = 3 renders the thousands digit.
                // Every score starts at 0.
                int axis = (int)Mathf.Pow(10, j);
                RankingScoreUIScript ruis = scoreObj[j].AddComponent<RankingScoreUIScript>();
                ruis.Digit = axis;
                ruis.SpriteAtlas = atlas;
                ruis.Score = 0;

                obj.SetParent(prefab[i].transform, false);
            }

            RectTransform gImg = gObj.AddComponent<RectTransform>();
            gImg.position = new Vector3(300, -26, 0);
            gImg.sizeDelta = new Vector2(40, 52);

            Image imgG = gObj.AddComponent<Image>();
            imgG.sprite = atlas.GetSprite("ui_rank_g");

            gImg.SetParent(prefab[i].transform, false);

            GameObject bar = new GameObject("bar" + (i + 1));
            RectTransform barRect = bar.AddComponent<RectTransform>();
            Image barImg = bar.AddComponent<Image>();
            barImg.sprite = barSprite;
            barImg.SetNativeSize();
            // The bar is shifted 70 units below its own position before it is parented under the
            // row.
            barRect.position = new Vector3(barRect.position.x, barRect.position.y - 70, barRect.position.z);
            barRect.SetParent(prefab[i].transform, false);
        }

        // A second pass caches components by child index, relying on the creation order above.
        for (int i = 0; i < RANK_MAX; i++)
        {
            prefText[i] = prefab[i].GetComponent<Text>();
            playerText[i] = prefab[i].transform.GetChild(0).GetComponent<Text>();
            for (int j = 0; j < SCORE_DIGIT; j++)
            {
                scoreImg[i][j] = prefab[i].transform.GetChild(j + 1).GetComponent<Image>();
            }
            gImg[i] = prefab[i].transform.GetChild(9).GetComponent<Image>();
        }

        isRankChange = true;
    }

    private void Update()
    {
        // Once a scene change has ended, the flag is cleared; nothing in this class sets it again.
        if (ScenesManager.instance.IsChange == false)
        {
            isRankChange = false;
        }

        // PingPong over one second goes 0→1→0, so the color (1, r, r) cycles between red and
        // white.
        float ratio = Mathf.PingPong(Time.time, 1.0f);
        Color initColor = new Color(1f, ratio, ratio);

        for (int i = 0; i < RANK_MAX; i++)
        {
            if (CommunicationManager.IsCommunication || isRankChange)
            {
                // Only the name's alpha is changed while hidden; rank labels and score digits stay
                // visible.
                playerText[i].color = new Color(playerText[i].color.r, playerText[i].color.g, playerText[i].color.b, 0f);
            }
            else if (effectFlag[i])
            {
                prefText[i].color = initColor;
                playerText[i].color = initColor;
                for (int j = 0; j < SCORE_DIGIT; j++)
                {
                    scoreImg[i][j].color = initColor;
                }
                gImg[i].color = initColor;
            }
            else
            {
                // Unmarked rows get full name alpha but keep their current RGB, which ChangeStage
                // resets to white when a row stops being marked.
                playerText[i].color = new Color(playerText[i].color.r, playerText[i].color.g, playerText[i].color.b, 1f);
            }
        }
    }

    /// <summary>
    /// RankingData must hold at least five ",,"-separated blocks; with fewer, the indexing below
    /// throws.
    /// </summary>
    public void LoadRanking(int in_stageNum)
    {
        string[] value = System.Text.RegularExpressions.Regex.Split(CommunicationManager.RankingData, ",,");
        stage1 = value[0].Split(',');
        stage2 = value[1].Split(',');
        stage3 = value[2].Split(',');
        stage4 = value[3].Split(',');
        stage5 = value[4].Split(',');

        ChangeStage(in_stageNum);
    }

    public void ChangeStage(int in_stageNum)
    {
        // The user id is turned into a string so it can be compared with the id field of each
        // entry. PlayerPrefs.GetInt returns 0 when the key is absent.
        String stageNum = PlayerPrefs.GetInt("userid_key").ToString();

        // Rows marked earlier are reset to plain white first; otherwise they would keep whatever
        // pulse color Update last gave them.
        Color initColor = new Color(1f, 1f, 1f);
        for (int i = 0; i < RANK_MAX; i++)
        {
            if (effectFlag[i])
            {
                prefText[i].color = initColor;
                playerText[i].color = initColor;
                for (int j = 0; j < SCORE_DIGIT; j++)
                {
                    scoreImg[i][j].color = initColor;
                }
                gImg[i].color = initColor;
            }
        }

        for (int i = 0; i < RANK_MAX; i++)
        {
            Text playerNameText = prefab[i].transform.GetChild(0).GetComponent<Text>();
            String playerName;
            // Stage numbers 1–4 select their own arrays; any other value, including 0 or 6, falls
            // through to stage5.
            if (in_stageNum == 1)
            {
                playerName = stage1[i * 3];
            }
            else if (in_stageNum == 2)
            {
                playerName = stage2[i * 3];
            }
            else if (in_stageNum == 3)
            {
                playerName = stage3[i * 3];
            }
            else if (in_stageNum == 4)
            {
                playerName = stage4[i * 3];
            }
            else
            {
                playerName = stage5[i * 3];
            }

            playerNameText.text = playerName;

            effectFlag[i] = false;

            // A row is marked when its id field equals the user id string exactly.
            if (in_stageNum == 1)
            {
                if (stageNum.Equals(stage1[i * 3 + 1]))
                {
                    effectFlag[i] = true;
                }
            }
            else if (in_stageNum == 2)
            {
                if (stageNum.Equals(stage2[i * 3 + 1]))
                {
                    effectFlag[i] = true;
                }
            }
            else if (in_stageNum == 3)
            {
                if (stageNum.Equals(stage3[i * 3 + 1]))
                {
                    effectFlag[i] = true;
                }
            }
            else if (in_stageNum == 4)
            {
                if (stageNum.Equals(stage4[i * 3 + 1]))
                {
                    effectFlag[i] = true;
                }
            }
            else
            {
                if (stageNum.Equals(stage5[i * 3 + 1]))
                {
                    effectFlag[i] = true;
                }
            }

            // Every one of the eight digit children receives the full score, and each extracts its
            // own place. Int32.Parse throws if the score field isn't an integer.
            for (int j = 0; j < SCORE_DIGIT; j++)
            {
                int value;
                if (in_stageNum == 1)
                {
                    value = Int32.Parse(stage1[i * 3 + 2]);
                }
                else if (in_stageNum == 2)
                {
                    value = Int32.Parse(stage2[i * 3 + 2]);
                }
                else if (in_stageNum == 3)
                {
                    value = Int32.Parse(stage3[i * 3 + 2]);
                }
                else if (in_stageNum == 4)
                {
                    value = Int32.Parse(stage4[i * 3 + 2]);
                }
                else
                {
                    value = Int32.Parse(stage5[i * 3 + 2]);
                }
                // Child j + 1 is the digit whose place value is 10^j.
                RankingScoreUIScript ruis = prefab[i].transform.GetChild(j + 1).GetComponent<RankingScoreUIScript>();
                ruis.Score = value;
            }
        }
    }
}
