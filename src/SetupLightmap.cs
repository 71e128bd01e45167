/*
 * Restores baked lightmaps per stage and runs in edit mode too. Setup snapshots each child
 * renderer's lightmap index and scale-offset into the serialized lightmapParameters array. Start
 * loads that stage's color and direction textures and cubemap from Resources, installs them
 * globally and reapplies the snapshots. Setup must have been run and the result saved before
 * Start, or no renderer gets its lightmap.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetupLightmap : MonoBehaviour {

  [SerializeField]
  int stageNum;

  Texture2D[] color;
  Texture2D[] dir;
  Cubemap cubemap = null;

  [SerializeField]
  private LightmapParameter[] lightmapParameters;

  [System.Serializable]
  class LightmapParameter {
    public Renderer renderer;
    /// <summary>
    /// -1 is Unity's value for no lightmap. Otherwise the index selects a slot in
    /// LightmapSettings.lightmaps, which Start builds in load order.
    /// </summary>
    public int lightmapIndex = -1;
    public Vector4 scaleOffset = Vector4.zero;

    public void UpdateLightmapUVs() {
      renderer.lightmapScaleOffset = scaleOffset;
      renderer.lightmapIndex = lightmapIndex;
    }
  }

  public void Setup() {
    var renderers = GetComponentsInChildren<Renderer>();
    lightmapParameters = new LightmapParameter[renderers.Length];
    for (var i = 0; i < renderers.Length; i++) {
      var r = renderers[i];
      lightmapParameters[i] = new LightmapParameter {
        lightmapIndex = r.lightmapIndex,
        scaleOffset = r.lightmapScaleOffset,
        renderer = r
      };
    }
  }

  void Start() {

    // Color and direction textures are paired by index, so the dir folder needs at least as many
    // textures as the light folder.
    color = Resources.LoadAll<Texture2D>("Lightmap/Lightmap_stage" + stageNum + "/light");
    dir = Resources.LoadAll<Texture2D>("Lightmap/Lightmap_stage" + stageNum + "/dir");
    // Takes the first Cubemap found under the stage folder; an empty result makes the [0] index
    // throw.
    cubemap = Resources.LoadAll<Cubemap>("Lightmap/Lightmap_stage" + stageNum)[0];

    // Ligtmapテクスチャを設定する
    LightmapData[] lightmapData = new LightmapData[color.Length];
    for (int i = 0; i < lightmapData.Length; ++i) {
      LightmapData data = new LightmapData();
      data.lightmapDir = dir[i];
      data.lightmapColor = color[i];
      lightmapData[i] = data;
    }

    // Replaces the global lightmap list, so snapshot indices must match the positions built above.
    LightmapSettings.lightmaps = lightmapData;

    // Cubemap キューブマップを設定する
    RenderSettings.customReflection = cubemap;

    // 各モデルについているLightmapのインデックスとUVのスケール・オフセットを設定する
    foreach (var l in lightmapParameters) {
      l.UpdateLightmapUVs();
    }
  }

  public int StageNum {
    get {
      return stageNum;
    }
  }
}
