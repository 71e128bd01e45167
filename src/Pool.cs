/// <summary>
/// オブジェクトプール
/// プレファブ毎に1つ、非アクティブにされたインスタンスを再利用する
/// </summary>
public class Pool
{
    /// <summary>
    /// Pools outlive scenes; instances destroyed by a scene load are dropped on the next GetInstance.
    /// </summary>
    private static System.Collections.Generic.Dictionary<UnityEngine.GameObject, Pool> poolTable = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, Pool>();

    /// <summary>
    /// Once this many instances exist and none of them is inactive, GetInstance reactivates the
    /// oldest handed-out instance, even though it is still in use.
    /// </summary>
    public int maxCount;                      // インスタンスの生成最大数
    /// <summary>
    /// These instances are made and deactivated whenever GetInstance finds the list empty, so this
    /// happens again after a scene load has destroyed every instance.
    /// </summary>
    public int prepareCount;                  // 事前生成数

    private UnityEngine.GameObject prefab;
    // 払い出した順(先頭が最も古い)
    private System.Collections.Generic.List<UnityEngine.GameObject> instances = new System.Collections.Generic.List<UnityEngine.GameObject>();

    private Pool(UnityEngine.GameObject in_prefab)
    {
        this.prefab = in_prefab;
    }

    /// <summary>
    /// プレファブのプール取得(無ければ生成)
    /// </summary>
    /// <param name="in_prefab">プレファブ</param>
    /// <returns>プール</returns>
    public static Pool GetObjectPool(UnityEngine.GameObject in_prefab)
    {
        // Pools are keyed by the prefab object itself and are never removed from the table, so
        // each prefab shares one pool.
        if (!poolTable.ContainsKey(in_prefab))
        {
            poolTable.Add(in_prefab, new Pool(in_prefab));
        }
        return poolTable[in_prefab];
    }

    /// <summary>
    /// アクティブな状態でインスタンスを取得
    /// 非アクティブなものを再利用、無ければ最大数まで生成、最大数なら最も古いものを再利用
    /// </summary>
    /// <returns>インスタンス</returns>
    public UnityEngine.GameObject GetInstance()
    {
        // Destroyed instances compare equal to null, so this drops them before the count is
        // checked against maxCount.
        this.instances.RemoveAll(obj => obj == null);

        // 事前生成
        if (this.instances.Count == 0)
        {
            for (int i = 0; i < this.prepareCount; ++i)
            {
                this.Create().SetActive(false);
            }
        }

        // The list runs oldest hand-out first, so this picks the oldest inactive instance. Because
        // the test is activeInHierarchy, an instance under an inactive parent also counts as free.
        UnityEngine.GameObject instance = this.instances.Find(obj => !obj.activeInHierarchy);
        if (instance == null)
        {
            if (this.instances.Count < this.maxCount)
            {
                return this.Create();
            }
            instance = this.instances[0];
        }
        // Moving the instance to the end keeps the oldest-first order that the fallback to index 0
        // relies on.
        this.instances.Remove(instance);
        this.instances.Add(instance);
        instance.SetActive(true);
        return instance;
    }

    private UnityEngine.GameObject Create()
    {
        UnityEngine.GameObject instance = Function.Common.InstantiateName(this.prefab);
        instance.SetActive(true);
        this.instances.Add(instance);
        return instance;
    }
}
