/*
 * Caches TextureAtlas objects by name, each built from a path. Unlike SpriteAtlasCollection,
 * checkAtlas has no default path: without a path it reports false for an unknown name and loads
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteCollection : MonoBehaviour
{
    public Dictionary<string, TextureAtlas> Atlases = new Dictionary<string, TextureAtlas>();

    public void setAtlas(string name, string path)
    {
        // The first path registered under a name wins.
        if (Atlases.ContainsKey(name))
            return;

        TextureAtlas textureAtlas = new TextureAtlas(path);
        Atlases.Add(name, textureAtlas);
    }

    public TextureAtlas getAtlas(string name)
    {
        if (Atlases.ContainsKey(name))
            return Atlases[name];

        return null;
    }

    public bool checkAtlas(string name, string path = null)
    {
        if (Atlases.ContainsKey(name))
            return true;
        if (path == null)
            return false;

        // setAtlas always stores the name, so the recursive call returns true.
        setAtlas(name, path);
        return checkAtlas(name);
    }
}
