/*
 * Declares SettingsAnimation, a plain holder of animation settings, and SpineAnimation, a
 * component holding skeleton JSON, atlas text, image and material references plus private Spine
 * runtime fields. Its init has an empty body.
 */
using Spine.Unity;
using UnityEngine;

public class SettingsAnimation
{
    public bool animation;
    public string PrefabName;
    public string AtlasName;
    public string AnimationName;
    public string Prefix;
    public int StartIndex;
    public int EndIndex;
    public int zero;
    public int fps;
    public int layer;
}

public class SpineAnimation : MonoBehaviour
{
    public TextAsset skeletonJson;
    public TextAsset atlasText;
    public TextAsset webpAsset;
    public Material materialPropertySource;

    private AtlasAsset runtimeAtlasAsset;
    private SkeletonDataAsset runtimeSkeletonDataAsset;
    private SkeletonAnimation runtimeSkeletonAnimation;
    public void init ()
    {
    }
}
