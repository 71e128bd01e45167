/*
 * Makes a red block react to the player touching it according to the player's speed level. At
 * level 1 the player is knocked back and the block stays; at level 2 the player is slowed and the
 * block breaks; at level 3 it breaks without slowing. Breaking spawns pooled debris and smoke, may
 * drop a coin, and sets a flag that Update uses to destroy the block.
 */
using UnityEngine;

public class RBlockScript : MonoBehaviour {

    GameObject player;
    PlayerController pc;
    CoinUIScript cui;
    bool effectFlag;
    GameObject breakSmoke;
	// Use this for initialization
	void Start () {
        // Depends on the player sitting at this path, as ObjectManager builds it.
        player = GameObject.Find("Manager/ObjectManager/PlayerManager/player");
        pc = player.GetComponent<PlayerController>();
        cui = GameObject.Find("Canvas/CoinCanvas/CoinBack").GetComponent<CoinUIScript>();
        this.gameObject.SetActive(true);
        effectFlag = false;
        breakSmoke = Resources.Load<GameObject>("ObjectModel/Effect/breakobject_smoke");
        breakSmoke.transform.position = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // While time is paused, destruction waits until play resumes.
        if(Time.timeScale == 0) {
            return;
        }
        if(effectFlag) {
            Destroy(this.gameObject);
        }
	}

    void OnTriggerEnter(Collider in_collider)
    {
        if (in_collider.gameObject == player) {
            // Once the block has broken, later contacts are ignored.
            if( !effectFlag ) {
                // Random.Range with ints excludes 100, so values run from 0 to 99. A drop
                // probability of 30 means values 0 to 29 succeed, a 30 percent chance.
                int getCoinRate = Random.Range(0, 100);
                Vector3 coinDropPos = new Vector3 (this.transform.position.x,this.transform.position.y+0.6f, this.transform.position.z);
                if (pc.SpdLevel == PlayerController.LEVEL1) {
                    pc.Knockback(false);
                    GameObject go = PoolManager.instance.GetInstanceForPath("ObjectModel/Effect/knock_back_small", 3, 1);
                    // The small knockback effect appears at the point on the player's collider
                    // nearest the block's centre.
                    go.transform.position = in_collider.ClosestPoint( this.transform.position );
                    
                } else if (pc.SpdLevel == PlayerController.LEVEL2) {
                    pc.SpeedHalved();
                    Effect();
                    
                    if(getCoinRate < Const.Constants.RBLC_DROP_PROB_LV2) {
                        cui.GetCoin(Const.Constants.RANDOM_COIN);
                        Function.Common.DropCoin(coinDropPos, Const.Constants.RANDOM_COIN);
                    }
                    SoundPlayer.instance.playSE("Sound/se/se_player_hit_lv2");
                } else if (pc.SpdLevel == PlayerController.LEVEL3) {
                    Effect();
                    if(getCoinRate < Const.Constants.RBLC_DROP_PROB_LV3) {
                        cui.GetCoin(Const.Constants.RANDOM_COIN);
                        Function.Common.DropCoin(coinDropPos, Const.Constants.RANDOM_COIN);
                    }
                    SoundPlayer.instance.playSE("Sound/se/se_player_hit_lv3");
                }
            }
        }
    }

    private void Effect() {
        effectFlag = true;
        GameObject obj = PoolManager.instance.GetInstanceForPath("ObjectModel/Gimmick/stone_block_parts_pref", 10, 5);
        obj.transform.position = this.transform.position;
        obj.transform.rotation = this.transform.rotation;

        GameObject smoke = PoolManager.instance.GetInstanceForPath("ObjectModel/Effect/breakobject_smoke", 10, 5);
        smoke.transform.position = new Vector3( this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z );
    }
}
