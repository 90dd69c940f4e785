/*
 * Loads every sprite under a Resources path into a dictionary keyed by sprite name and hands them
 * out by name, returning null for a missing name.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureAtlas
{
    Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

    public TextureAtlas(string name)
    {

      Sprite[] images = Resources.LoadAll<Sprite>(name);

        Sprites = new Dictionary<string, Sprite>();
        for (var i = 0; i < images.Length; i++)
        {
            // Dictionary.Add throws if two loaded sprites share a name.
            Sprites.Add(images[i].name, images[i]);
        }

    }
   
    public Sprite getTexture(string name)
    {
        if (Sprites.ContainsKey(name))
        {
            return Sprites[name];
        }
        return null;
    }

}
