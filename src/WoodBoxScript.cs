/*
 * A breakable box that shatters when the player touches it. OnTriggerEnter calls Effect, which
 * sets effectFlag and spawns pooled break parts and smoke. By the player's speed level it may
 * grant a random coin and plays a hit sound, and at LEVEL1 it halves the player's speed. The next
 * unpaused Update destroys the box.
 */
using UnityEngine;
using Function;

public class WoodBoxScript : MonoBehaviour
{
    //プレイヤー
    private GameObject player;
    private PlayerController pc;
    private CoinUIScript cui;
    /// <summary>
    /// Set on the first player contact; it blocks repeated handling until Update destroys the
    /// object.
    /// </summary>
    private bool effectFlag;

    // Start is called before the first frame update
    void Start()
    {
        //プレイヤー
        player = GameObject.Find("Manager/ObjectManager/PlayerManager/player");
        pc = player.GetComponent<PlayerController>();
        cui = GameObject.Find("Canvas/CoinCanvas/CoinBack").GetComponent<CoinUIScript>();
        transform.gameObject.SetActive(true);
        effectFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        //ポーズ中は処理無し
        if (Time.timeScale == 0) return;

        if (effectFlag == true)
        {
            // Destroy waits for the next Update outside pause, since Update returns early while
            // timeScale is 0.
            Destroy(transform.gameObject);
        }
    }

    //プレイヤーと当たったた時の処理
    void OnTriggerEnter(Collider in_collider)
    {
        if (in_collider.gameObject == player)
        {
            if (!effectFlag)
            {
                // The int overload of Random.Range excludes the top, giving 0–99, so a threshold
                // of 30 drops a coin on 30 of the 100 values.
                int dropCoin = Random.Range(0, 100);
                Vector3 offsetPos = new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);
                Effect();

                if (pc.SpdLevel == PlayerController.LEVEL1)
                {
                    // Only the slowest level costs the player speed; higher levels break the box
                    // without it.
                    pc.SpeedHalved();
                    if (dropCoin < Const.Constants.WBOX_DROP_PROB_LV1)
                    {
                        cui.GetCoin(Const.Constants.RANDOM_COIN);
                        Common.DropCoin(offsetPos, Const.Constants.RANDOM_COIN);
                    }
                    SoundPlayer.instance.playSE("Sound/se/se_player_hit_lv1");
                }
                else if (pc.SpdLevel == PlayerController.LEVEL2)
                {
                    if (dropCoin < Const.Constants.WBOX_DROP_PROB_LV2)
                    {
                        cui.GetCoin(Const.Constants.RANDOM_COIN);
                        Common.DropCoin(offsetPos, Const.Constants.RANDOM_COIN);
                    }
                    SoundPlayer.instance.playSE("Sound/se/se_player_hit_lv2");
                }
                else if (pc.SpdLevel == PlayerController.LEVEL3)
                {
                    if (dropCoin < Const.Constants.WBOX_DROP_PROB_LV3)
                    {
                        cui.GetCoin(Const.Constants.RANDOM_COIN);
                        Common.DropCoin(offsetPos, Const.Constants.RANDOM_COIN);
                    }
                    SoundPlayer.instance.playSE("Sound/se/se_player_hit_lv3");
                }
            }
        }
    }

    //エフェクトを出す処理
    void Effect()
    {
        effectFlag = true;

        GameObject woodBox_parts = PoolManager.instance.GetInstanceForPath("ObjectModel/Gimmick/w_block_parts_pref", 10, 5);
        woodBox_parts.transform.position = transform.position;
        woodBox_parts.transform.rotation = transform.rotation;

        GameObject smokeEffec = PoolManager.instance.GetInstanceForPath("ObjectModel/Effect/breakobject_smoke", 10, 5);
        smokeEffec.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
    }
}
