/*
 * Holds a one-shot skip request. Skip raises it unless ScenesManager reports a scene change, the
 * reader clears it with SkipEnd, and enabling or disabling the panel also clears it.
 */
using UnityEngine;

/// <summary>
/// スキップ名シーン素材を持つスクリプト
/// </summary>
public class SkipPanelScript : MonoBehaviour
{
  //スキップしたかどうか
  private bool skipFlag;

  public bool SkipFlag
  {
    get
    {
      return skipFlag;
    }
  }

  public void SkipEnd()
  {
    this.skipFlag = false;
  }

  // Use this for initialization
  void Start()
  {
    this.skipFlag = false;
  }

  public void Skip()
  {
    if (ScenesManager.instance.IsChange)
    {
      return;
    }
    this.skipFlag = true;
  }

  private void OnEnable()
  {
    this.skipFlag = false;
  }

  private void OnDisable()
  {
    this.skipFlag = false;
  }
}
