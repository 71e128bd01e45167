/*
 * Runs the stage countdown and draws it as a radially or linearly filled gauge image. Start reads
 * the time limit, resets the coin count and remaining time stored in InfoHolder, and picks the
 * gauge sprite and width by limit tier. Update counts down only while time isn't paused, the start
 * signal is up, the stage isn't cleared and the game isn't over. It updates the fill and, when the
 * gauge first drops to a quarter, raises the BGM pitch and shakes the time icon once. At zero it
 * triggers game over. SaveInfo stops the countdown and records coins and remaining time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class TimeGaugeScript : MonoBehaviour
{
    [SerializeField]
    private GameObject objManager;

    private ObjectManager objMnj;

    [SerializeField]
    private SpriteAtlas timeUIs;

    [SerializeField]
    private GameObject gameOver;

    private GameOverScript gameOverScript;

    [SerializeField]
    private GameObject timeIcon;

    private Shake shakeScript;

    [SerializeField]
    private GameObject startObj;

    private StartScript startScript;

    [SerializeField]
    private GameObject coinUI;

    private CoinUIScript cUIScript;

    private RectTransform rectT;

    private const string GAUGE_EARLY = "ui_time_gauge_1";
    private const string GAUGE_MIDDLE = "ui_time_gauge_2";
    private const string GAUGE_FINAL = "ui_time_gauge_3";

    private Image image;

    private double timeLimit;

    private double remainingTime;

    private bool clearFlag;

    /// <summary>
    /// A latch so the pitch-up and shake fire only once on reaching a quarter; it is re-armed only
    /// when the fill is above one half.
    /// </summary>
    private bool pitchChangeFlag;

    // Use this for initialization
    void Start ()
    {
        objMnj = objManager.GetComponent<ObjectManager>();
        gameOverScript = gameOver.GetComponent<GameOverScript>();
        startScript = startObj.GetComponent<StartScript>();
        cUIScript = coinUI.GetComponent<CoinUIScript>();
        shakeScript = timeIcon.GetComponent<Shake>();

        timeLimit = objMnj.Time;
        remainingTime = timeLimit;

        // Clears values left from an earlier play so they are not read before SaveInfo runs.
        InfoHolder.CoinNumber = 0;
        InfoHolder.RemainingTime = 0;
        pitchChangeFlag = false;

        clearFlag = false;
        image = GetComponent<Image>();
        rectT = GetComponent<RectTransform>();

        Vector2 imageSize = rectT.sizeDelta;
        if (timeLimit > Const.Constants.TIMELIMIT_MIDDLE)
        {
            image.sprite = timeUIs.GetSprite(GAUGE_FINAL);
        }
        else if (timeLimit > Const.Constants.TIMELIMIT_EARLY)
        {
            image.sprite = timeUIs.GetSprite(GAUGE_MIDDLE);

            // The gauge is scaled to 0.7 or 0.5 of its editor width for the shorter tiers, keeping
            // its height.
            imageSize.x *= 0.7f;
            rectT.sizeDelta = imageSize;
        }
        else
        {
            image.sprite = timeUIs.GetSprite(GAUGE_EARLY);

            imageSize.x *= 0.5f;
            rectT.sizeDelta = imageSize;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		// When time is paused with timeScale 0, the countdown and all its checks are skipped.
		if(Time.timeScale != 0)
        {
            if(startScript.StartFlag && clearFlag == false && gameOverScript.GameOverFlag == false)
            {
                remainingTime -= Time.deltaTime;
                // The fill is the fraction of time left. With a limit of 60 and 15 seconds
                // remaining, the fill is 15 / 60 = 0.25, which triggers the quarter-time effects
                // below.
                image.fillAmount = (float)(remainingTime * (1.0 / timeLimit));

                // Between one quarter and one half nothing changes, so the latch can't flip back
                // and forth near a single threshold.
                if (image.fillAmount > 0.5f)
                {
                    if (pitchChangeFlag == true)
                    {
                        pitchChangeFlag = false;
                    }
                }
                else if (image.fillAmount <= 0.25f)
                {
                    if (pitchChangeFlag == false)
                    {
                        pitchChangeFlag = true;
                        SoundPlayer.instance.MainBGMPitchUP();

                        StartCoroutine(shakeScript.ShakeY(1.5f));
                    }
                }

                // Game over is requested with true on each counted frame where the remaining time
                // is at or below zero.
                if (remainingTime <= 0)
                {
                    gameOverScript.GameOver(true);
                }
            }
        }
    }

    /// <summary>
    /// Setting clearFlag stops the countdown, so the remaining time stored here stays the final
    /// value.
    /// </summary>
    public void SaveInfo()
    {
        clearFlag = true;
        InfoHolder.CoinNumber = cUIScript.CoinNum;
        InfoHolder.RemainingTime = remainingTime;
    }
}
