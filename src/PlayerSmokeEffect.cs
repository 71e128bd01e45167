/*
 * Spawns pooled smoke puffs just above the player at a rate tied to the player's state. Update
 * picks the prefab path, puff size and interval multiplier from SandFlag and SpdLevel. The public
 * Effect coroutine reads those fields on every loop, so a change applies from the next puff.
 */
using UnityEngine;
using System.Collections;

public class PlayerSmokeEffect : MonoBehaviour
{
  //メインカメラ
  private Camera mainCamera;

  //イベントカメラ
  private Camera eventCamera;

  //プレイヤーコントローラー
  private PlayerController pc;

  private string path;
  private float smokeScale;

  private float intervalMag;

  public Camera MainCamera { set { this.mainCamera = value; } }

  public Camera EventCamera { set { this.eventCamera = value; } }

  // Use this for initialization
  void Start()
  {
    //プレイヤー検索
    this.pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
    this.path = "ObjectModel/Effect/smoke2";
    this.smokeScale = 0.5f;
    this.intervalMag = 1f;

  }

  // Update is called once per frame
  void Update()
  {
    // On sand, the larger smoke uses the base interval whatever the speed level.
    if (this.pc.SandFlag)
    {
      this.path = "ObjectModel/Effect/smoke";
      this.smokeScale = 1f;
      this.intervalMag = 1f;
    }
    else
    {
      this.path = "ObjectModel/Effect/smoke2";
      this.smokeScale = 0.5f;

      // Lower levels spawn less often: LEVEL1 triples the interval and LEVEL2 doubles it.
      if (this.pc.SpdLevel == PlayerController.LEVEL1)
      {
        this.intervalMag = 3f;
      }
      else if (this.pc.SpdLevel == PlayerController.LEVEL2)
      {
        this.intervalMag = 2f;
      }
      else
      {
        this.intervalMag = 1f;
      }
    }
  }

  public IEnumerator Effect(float in_intervalLV3, float in_outTime)
  {
    while (true)
    {
      // Both count arguments are (int)(outTime / interval); for example, 1.0 / 0.25 gives 4.
      GameObject smoke = PoolManager.instance.GetInstanceForPath(this.path, (int)(in_outTime / in_intervalLV3), (int)(in_outTime / in_intervalLV3));
      smoke.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.15f, this.transform.position.z);
      smoke.transform.localScale = Vector3.zero;
      SpriteRenderer spriteRenderer = smoke.GetComponent<SpriteRenderer>();
      spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
      spriteRenderer.sortingOrder = (int)Const.Constants.SORTINGORDER.EFFECT;

      FadeOutEffect f = smoke.GetComponent<FadeOutEffect>();
      f.OutTime = in_outTime;
      f.MaxScale = this.smokeScale;
      f.MoveY = 1.5f;
      f.ColorRGB = Color.white;
      // The cameras come from the setters, so puffs made before those are set receive null.
      f.MainCamera = this.mainCamera;
      f.EventCamera = this.eventCamera;
      float interval = in_intervalLV3 * this.intervalMag;
      yield return new WaitForSeconds(interval);
    }
  }
}
