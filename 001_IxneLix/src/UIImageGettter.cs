/*
 * Finds sprites in an inspector-assigned array, either by name (first match, or null if none) or
 * by index, which logs an error and returns null when the index is out of range.
 */
using IxneLix.Common.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

/*Don't attach it to any self gameobject*/
public class UIImageGettter : MonoBehaviour
{
    public Sprite[] Sprites;

    public Sprite GetSpriteByName(string name)
    {
        for (int i = 0; i < Sprites.Length; i++)
        {
            if (Sprites[i].name == name)
            {
                return Sprites[i];
            }
        }
        return null;
    }
    public Sprite GetSpriteByIndex(int index)
    {
        if (index >= 0 && index < Sprites.Length)
        {
            return Sprites[index];
        }
        Debug.LogError("Get sprite out of Index");
        return null;
    }
}
