/// <summary>
/// ゲームオブジェクト共通クラス
/// ゲームオブジェクトを管理する
/// プレファブのインスタンスを取得する
/// </summary>
public class PoolManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Holds the first PoolManager to wake; instance returns null until some Awake has run.
    /// </summary>
    static PoolManager singleton;
    /// <summary>
    /// Caches loaded prefabs by Resources path, so each path is loaded at most once.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> objectTable = new System.Collections.Generic.Dictionary<string, UnityEngine.GameObject>();

    /// <summary>
    /// プールマネージャ単一実体取得
    /// </summary>
    public static PoolManager instance
    {
        get
        {
            return singleton;
        }
    }

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else
        {
            // Any later PoolManager destroys its whole GameObject, not just this component.
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 指定のパスのプレファブのインスタンスを取得
    /// アクティブな状態で取得、インスタンスを持っていないなら生成
    /// </summary>
    /// <param name="in_path">プレファブへのパス</param>
    /// <param name="in_maxCount">インスタンスの生成最大数</param>
    /// <param name="in_prepareCount">事前生成数</param>
    /// <returns>インスタンス</returns>
    public UnityEngine.GameObject GetInstanceForPath(string in_path, int in_maxCount = 10, int in_prepareCount = 5)
    {
        if (!objectTable.ContainsKey(in_path))
        {
            // A failed load is cached as null too, so the error logs once and later calls for the
            // path pass null on.
            objectTable.Add(in_path,UnityEngine.Resources.Load<UnityEngine.GameObject>(in_path));
            if(objectTable[in_path] == null)
            {
                UnityEngine.Debug.LogError(in_path + "アセットがありません");
            }
        }
        Pool pool = Pool.GetObjectPool(objectTable[in_path]);
        // These counts are reassigned on every call, so the values from the most recent caller are
        // on the pool when GetInstance runs.
        pool.maxCount = in_maxCount;
        pool.prepareCount = in_prepareCount;
        return pool.GetInstance();
    }

}
