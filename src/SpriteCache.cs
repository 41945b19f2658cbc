/*
 * Maps string keys to sprites; the first sprite added for a key is kept, and later ones are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteCache
{
    private Dictionary<string, Sprite> Cache = new Dictionary<string, Sprite>();

    public bool SpriteExists(string key)
    {
        return Cache.ContainsKey(key);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an absent key, so check SpriteExists first.
    /// </summary>
    public Sprite GetSprite(string key)
    {
        return Cache[key];
    }

    public bool AddIfNotExists(string key, Sprite sprite)
    {
        if (SpriteExists(key))
            return true;
        else
        {
            Cache.Add(key, sprite);
            return false;
        }
    }
}
