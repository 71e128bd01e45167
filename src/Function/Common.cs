/*
 * Static helpers shared by several classes. They spawn a GameObject under its prefab's name, drop
 * coins taken from PoolManager, map a stage number to its base score, and keep the best score and
 * highest unlocked stage in PlayerPrefs. SaveHighScore and UnLockStage both read
 * InfoHolder.StageNumber, and SaveHighScore also reads TotalScore. So they act on whatever stage,
 * coin and time values InfoHolder holds when they are called.
 */
namespace Function
{
    /// <summary>
    /// 複数クラスにまたがって使われる処理を関数化
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Instantiateで生成したオブジェクトの名前を原寸と合わせる
        ///   ※実装時の仕様で名前末尾に(Clone)が付与されるため
        /// </summary>
        /// <param name="in_original">生成対象オブジェクト</param>
        /// <returns>生成したオブジェクト</returns>
        public static UnityEngine.GameObject InstantiateName(UnityEngine.Object in_original)
        {
            // The `as` cast yields null unless in_original is a GameObject, and the next line
            // would then throw. Callers must pass a GameObject prefab.
            UnityEngine.GameObject outObject = UnityEngine.Object.Instantiate(in_original) as UnityEngine.GameObject;
            outObject.name = in_original.name;
            return outObject;
        }

        /// <summary>
        /// コインドロップ
        /// </summary>
        /// <param name="in_pos">ドロップ座標</param>
        /// <param name="in_num">ドロップ数</param>
        public static void DropCoin(UnityEngine.Vector3 in_pos, int in_num)
        {
            // in_num 0 gives an empty array and no coins. A negative count makes the array
            // allocation throw.
            UnityEngine.GameObject[] dropCoin = new UnityEngine.GameObject[in_num];
            for (int i = 0; i < in_num; ++i)
            {
                // Each call passes 12 as both max and prepare count, and PoolManager writes these
                // onto the pool every time.
                dropCoin[i] = PoolManager.instance.GetInstanceForPath("ObjectModel/Item/dropcoin", 12, 12);
                dropCoin[i].transform.position = in_pos;
                CoinScript script = dropCoin[i].GetComponent<CoinScript>();
                script.Drop();
                // Only the first coin gets SetDropSE, with the total count. Example: DropCoin(pos,
                // 5) places five coins at pos and calls Drop on each, but calls SetDropSE(5) once.
                if (i == 0)
                {
                    script.SetDropSE(in_num);
                }
            }
        }

        /// <summary>
        /// クリア時に表示する基礎得点
        /// </summary>
        public static int StageBaseScore(int in_stageNum)
        {
            // Stages 1 to 5 map to their constants; any other number yields a base score of 0.
            if (1 == in_stageNum)
            {
                return Const.Constants.STAGE1_BASE_SCORE;
            }
            else if(2 == in_stageNum)
            {
                return Const.Constants.STAGE2_BASE_SCORE;
            }
            else if(3 == in_stageNum)
            {
                return Const.Constants.STAGE3_BASE_SCORE;
            }
            else if(4 == in_stageNum)
            {
                return Const.Constants.STAGE4_BASE_SCORE;
            }
            else if(5 == in_stageNum)
            {
                return Const.Constants.STAGE5_BASE_SCORE;
            }
            return 0;
        }

        /// <summary>
        /// ハイスコアの保存
        /// </summary>
        public static void SaveHighScore()
        {
            if (1 == InfoHolder.StageNumber)
            {
                // Stage 1 reads with the default 0, so a first total of 0 is not stored. Stages 2
                // to 4 and the final branch default to -1 and store any first total, including 0.
                if (UnityEngine.PlayerPrefs.GetInt("highscore1_key") < InfoHolder.TotalScore)
                {
                    UnityEngine.PlayerPrefs.SetInt("highscore1_key", InfoHolder.TotalScore);
                    // PlayerPrefs.Save is reached only when a new record was written.
                    UnityEngine.PlayerPrefs.Save();
                }
            }
            else if(2 == InfoHolder.StageNumber)
            {
                if (UnityEngine.PlayerPrefs.GetInt("highscore2_key", -1) < InfoHolder.TotalScore)
                {
                    UnityEngine.PlayerPrefs.SetInt("highscore2_key", InfoHolder.TotalScore);
                    UnityEngine.PlayerPrefs.Save();
                }
            }
            else if(3 == InfoHolder.StageNumber)
            {
                if (UnityEngine.PlayerPrefs.GetInt("highscore3_key", -1) < InfoHolder.TotalScore)
                {
                    UnityEngine.PlayerPrefs.SetInt("highscore3_key", InfoHolder.TotalScore);
                    UnityEngine.PlayerPrefs.Save();
                }
            }
            else if(4 == InfoHolder.StageNumber)
            {
                if (UnityEngine.PlayerPrefs.GetInt("highscore4_key", -1) < InfoHolder.TotalScore)
                {
                    UnityEngine.PlayerPrefs.SetInt("highscore4_key", InfoHolder.TotalScore);
                    UnityEngine.PlayerPrefs.Save();
                }
            }
            else
            {
                // This branch catches every stage number other than 1 to 4, including 0 or 6, and
                // writes it to the stage 5 key.
                if (UnityEngine.PlayerPrefs.GetInt("highscore5_key", -1) < InfoHolder.TotalScore)
                {
                    UnityEngine.PlayerPrefs.SetInt("highscore5_key", InfoHolder.TotalScore);
                    UnityEngine.PlayerPrefs.Save();
                }
            }
        }

        /// <summary>
        /// 次のステージを開放する
        /// </summary>
        public static void UnLockStage()
        {
            // The default of 1 means only stage 1 is open before anything is saved. The stored
            // value only rises: clearing stage 2 with 2 stored writes 3, and a later clear of
            // stage 1 (2 < 3 is false) leaves it at 3.
            if (UnityEngine.PlayerPrefs.GetInt("unlock_stage_key", 1) < (InfoHolder.StageNumber + 1))
            {
                UnityEngine.PlayerPrefs.SetInt("unlock_stage_key", InfoHolder.StageNumber + 1);
                UnityEngine.PlayerPrefs.Save();
            }
        }
    }
}
