/// <summary>
/// シーン間で引き継ぐ情報を保有しているクラス
/// </summary>
public class InfoHolder : UnityEngine.MonoBehaviour {

    /// <summary>
    /// Static fields, so these values outlive scene loads for as long as the app runs; the stage
    /// number starts at 1.
    /// </summary>
    private static int stageNumber = 1;
    private static int coinNumber;
    private static double remainingTime; //残り時間

    /// <summary>
    /// Clears coins and time but keeps the stage number, while ResetInfo below also returns the
    /// stage to 1.
    /// </summary>
    public static void ResetClearInfo() {
        coinNumber = 0;
        remainingTime = 0.0;
    }

    public static void ResetInfo() {
        stageNumber = 1;
        coinNumber = 0;
        remainingTime = 0.0;
    }

    /// <summary>
    /// ステージ番号 ※1スタート
    /// </summary>
    /// <value>ステージ番号</value>
    public static int StageNumber {
        get {
            return stageNumber;
        }
        set {
            stageNumber = value;
        }
    }

    /// <summary>
    /// プレイヤーが取得したコインの数
    /// </summary>
    /// <value>コイン数</value>
    public static int CoinNumber {
        get {
            return coinNumber;
        }
        set {
            coinNumber = value;
        }
    }

    public static double RemainingTime {
        get {
            return remainingTime;
        }
        set {
            remainingTime = value;
        }
    }

    public static int TotalScore {
        get {
            // Recomputed on every read: base score for the stage, plus coins times COIN_SCORE_MAG,
            // plus remaining time in whole hundredths times TIME_SCORE_MAG. Example: remainingTime
            // 12.345 gives FloorToInt(1234.5) = 1234 units.
            return (
                Function.Common.StageBaseScore(stageNumber)
                + (CoinNumber * Const.Constants.COIN_SCORE_MAG) 
                + UnityEngine.Mathf.FloorToInt((float)remainingTime * 100.0f) * Const.Constants.TIME_SCORE_MAG
            );
        }
    }
}
