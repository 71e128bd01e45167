/*
 * Keeps one shared instance that copies up to five touches each frame into a fixed array indexed
 * by fingerId. A touch records its start position on Began and its current position on every later
 * frame; Ended or Canceled zeroes both and resets its type to INVALID. Other scripts read entries
 * through Data and tag them with SetType, and the tag lasts until the touch ends.
 */
using UnityEngine;

//-7～-5の優先度で細かくタッチの処理順序を決めれる[IOS,ANDROID]
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.MANAGER)]
public class TouchManager : MonoBehaviour {

    private static TouchManager singleton; // 自身のインスタンスを保持

    //タッチ情報
    private DATA[] data = new DATA[MAX_TOUCHES];
    /// <summary>
    /// Returns the array itself, so callers see live entries and can write fields such as type.
    /// </summary>
    public DATA[] Data
    {
        get
        {
            return data;
        }
    }

    public struct DATA
    {
        public TouchPhase phase;
        public Vector3 pos;
        public Vector3 initPos;
        public Vector3 screenPos;
        public int id;
        public TYPE type;
    }

    //タッチの種類
    public enum TYPE
    {
        INVALID = 10,
        MOVE,
        BUTTON,
    }

    //最大のタッチ数
    const int MAX_TOUCHES = 5;

    /* ****************
     * *   プロパティ   *
     * ****************
     */
    public static TouchManager instance
    {
        get
        {
            return singleton;
        }
    }
    public int TouchCount
    {
        get
        {
            return Input.touchCount;
        }
    }
    // in_idx = data[]の添え字
    // in_type = タッチの種類
    public void SetType( int in_idx , TYPE in_type)
    {
        // in_idx must be 0 to 4, or the array access throws.
        data[in_idx].type = in_type;
    }

    /* コールバック
     * **********
     */
    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else
        {
            Destroy(gameObject);	// 自身のGameObjectを削除
            return;
        }
    }

    void Start()
    {
        for (int i = 0; i < MAX_TOUCHES; ++i)
        {
            // Slots with no touch yet start as Canceled and INVALID, matching a finished touch.
            data[i].phase = TouchPhase.Canceled;
            data[i].pos = Vector3.zero;
            data[i].initPos = Vector3.zero;
            data[i].id = i;
            data[i].type = TYPE.INVALID;
        }
    }

    void Update()
    {
        // While paused, entries keep their last values, including phase.
        if (Time.timeScale == 0.0f)
        {
            return;
        }

        if (Input.touchCount <= 0)
            return;

        foreach (Touch touch in Input.touches)
        {
            // Entries are indexed by fingerId, so a finger with id 5 or more is ignored even if
            // fewer than five fingers are down.
            if (touch.fingerId >= MAX_TOUCHES || touch.fingerId < 0)
                continue;

            data[touch.fingerId].phase = touch.phase;
            data[touch.fingerId].id    = touch.fingerId;

            if (touch.phase == TouchPhase.Ended    ||
                touch.phase == TouchPhase.Canceled   )
            {
                data[touch.fingerId].initPos = Vector3.zero;
                data[touch.fingerId].pos     = Vector3.zero;
                data[touch.fingerId].type    = TYPE.INVALID;
                continue;
            }

            if (touch.phase == TouchPhase.Began)
            {
                data[touch.fingerId].initPos.x = touch.position.x;
                data[touch.fingerId].initPos.y = touch.position.y;
            }
            data[touch.fingerId].pos.x = touch.position.x;
            data[touch.fingerId].pos.y = touch.position.y;
        }
    }
}
