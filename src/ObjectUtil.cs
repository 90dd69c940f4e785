/*
 * Static helpers: zero-padded number formatting, an in-place or copying shuffle driven by a
 * cryptographic random source, weighted roulette selection, uniform random element picks, and a
 * dictionary merge in which the first dictionary's keys win.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography; 
using System.Linq;
using TMPro;


public static class ObjectUtil {
	public static string formatLeadingZero(float value){
		// 5 becomes "05" and 12 stays "12"; the value is formatted with its default float text, so
		// 5.5 gives "05.5".
		return (value<10)?"0"+value:value+"";
	}
	
	/// <summary>
	/// With IsNew false the given list is shuffled in place and returned; with true a shuffled copy
	/// is returned and the input is left as it is.
	/// </summary>
	public static List<T> Shuffle<T>(this List<T> list, bool IsNew = false)
    {
		List<T> _list;
        if(IsNew)
        {
			_list = new List<T>(list);
        }else
		{
			_list = list;
        }
        RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
        int n = _list.Count;
        while (n > 1)
        {
            byte[] box = new byte[4];
            // Rejects values at or above the largest multiple of n below uint.MaxValue so the
            // modulo has no bias, for lists of any length.
            do provider.GetBytes(box);
            while (!(BitConverter.ToUInt32(box, 0) < (uint)n * (uint.MaxValue / (uint)n)));
            // A Fisher-Yates step: k is uniform in [0, n), and after n is decremented, index k is
            // swapped with index n. With n=5, one of indices 0 to 4 is swapped into position 4.
            int k = (int)(BitConverter.ToUInt32(box, 0) % (uint)n);
            n--;
            T value = _list[k];
            _list[k] = _list[n];
            _list[n] = value;
        }
        provider.Dispose();
		return _list;
    }

    /// <summary>
    /// Weights a:1 and b:3 give a total of 4; a draw of 2.5 passes sum 1, then is below 4, so b is
    /// returned. An empty dictionary returns default(TKey), and so does a total of zero, because
    /// the draw of 0 is never below a sum of 0.
    /// </summary>
    public static TKey rouletteSelect<TKey>(IDictionary<TKey, float> _colorsWeight )
    {
        float total = 0f;
        foreach (KeyValuePair<TKey, float> kvp in _colorsWeight)
        {
            total += _colorsWeight[kvp.Key];
        }
        float value = UnityEngine.Random.Range(0f, total);
        float sum = 0f;
        foreach (KeyValuePair<TKey, float> kvp in _colorsWeight)
        {
            sum += _colorsWeight[kvp.Key];
            if (value < sum)
            {
                return kvp.Key;
            }
        }
        return default(TKey);
    }
    
    public static T RandomSelect<T>(this IList<T> list)
    {
        // The integer overload of Random.Range excludes its maximum, so every index is reachable;
        // an empty list makes the indexing throw.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static System.Random rng = new System.Random();
    public static T RandomElement<T>(this T[] array)
    {
        return array[rng.Next(array.Length)];
    }
    
    public static Dictionary<TKey, TValue> concatObjects<TKey, TValue>(Dictionary<TKey, TValue> first, Dictionary<TKey, TValue> second)
    {
        // The first dictionary is changed in place and returned; on a duplicate key, its existing
        // value is kept.
        if (first == null)
            first = new Dictionary<TKey, TValue>();
        
        if (second == null)
            return first;

        foreach (KeyValuePair<TKey,TValue> pair in second)
            if (!first.ContainsKey(pair.Key))
                first.Add(pair.Key, pair.Value);

        return first;
    }

}
