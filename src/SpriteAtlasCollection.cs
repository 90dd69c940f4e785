/*
 * Caches SpriteAtlas assets by name, loading each from Resources on first request, and builds
 * sprite lists from them. Localized sprites fall back to an English variant. Animation frame
 * arrays are built from numbered sprite names and cached by animation name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class SpriteAtlasCollection : MonoBehaviour
{
    /// <summary>
    /// Name to the loaded atlas; a failed load is stored as null.
    /// </summary>
    public Dictionary<string, SpriteAtlas> Atlases = new Dictionary<string, SpriteAtlas>();
    private Dictionary<string, Sprite[]> textures = new Dictionary<string, Sprite[]>();

    public void setAtlas(string name, string path)
    {
        // The first path given for a name wins; later calls with another path are ignored.
        if (Atlases.ContainsKey(name))
            return;

        SpriteAtlas spriteAtlas = Resources.Load<SpriteAtlas>(path);
        Atlases.Add(name, spriteAtlas);
    }

    public SpriteAtlas getAtlas(string name)
    {
        if (Atlases.ContainsKey(name))
            return Atlases[name];

        return null;
    }

    public bool checkAtlas(string name, string path = null)
    {
        if (Atlases.ContainsKey(name))
            return true;
        // With no path, atlas Hero loads from Materials/Hero.
        if (string.IsNullOrEmpty(path))
            path = "Materials/" + name;

        // After setAtlas the name is always present, even when the load returned null, so the
        // recursive call returns true. Callers must still check getAtlas for null.
        setAtlas(name, path);
        return checkAtlas(name);
    }

    public Sprite getSpriteLocalization(string AtlasName, string TextureName, string Localization)
    {
        SpriteAtlas atlas = getAtlas(AtlasName);
        if (atlas == null)
            return null;

        // For atlas UI, texture Title and French, this tries TitleFrench and then TitleEnglish; it
        // returns null if neither exists.
        Sprite image = atlas.GetSprite(TextureName + Localization);
        if (image != null)
            return image;

        return atlas.GetSprite(TextureName + "English");
    }

    public Sprite[] getSpritePrefix(SettingsAnimation setting)
    {
        return getSpritePrefix(setting.AtlasName, setting.AnimationName, setting.Prefix, setting.EndIndex, setting.StartIndex, setting.zero);
    }

    public Sprite[] getSpritePrefix(string AtlasName, string TextureName, string prefix, int endIndex, int startIndex = 1, int zero = 1)
    {
        // The cache key is only the texture name, so a later call with the same name returns the
        // first array whatever the atlas, prefix or range.
        if (textures.ContainsKey(TextureName))
            return textures[TextureName];

        checkAtlas(AtlasName);

        SpriteAtlas atlas = getAtlas(AtlasName);

        if (atlas != null)
        {
            // Inclusive range: startIndex 1 and endIndex 12 give 12 slots; endIndex one below
            // startIndex gives an empty array.
            Sprite[] frames = new Sprite[endIndex - startIndex + 1];

            for (int i = startIndex, j = 0; i <= endIndex; i++, j++)
            {
                // zero is the minimum digit count: prefix walk_ and zero 2 give walk_01 through
                // walk_12. Missing sprites leave null slots.
                string keyWord = prefix + i.ToString("D" + zero);

                Sprite image = atlas.GetSprite(keyWord);
                if (image != null)
                    frames[j] = image;
            }
            textures.Add(TextureName, frames);
            return frames;
        }

        // Nothing is cached when the atlas is missing, so a later call tries again.
        return null;
    }
}
