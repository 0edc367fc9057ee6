/*
 * Shows a character's body parts by animation state: each part is listed with the states it shows in
 * (a prop in hand, a changed face...). Born hides every listed part; CheckAnimShow(state) shows the parts
 * of that state and hides the rest. (UIPlayer, UIPlayerCamera.)
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBodyCtrl : MonoBehaviour
{
    [Serializable]
    public class AnimPart
    {
        public GameObject part;
        public List<string> states = new List<string>();
    }

    public List<AnimPart> parts = new List<AnimPart>();

    public void Born()
    {
        CheckAnimShow(null);
    }

    public void CheckAnimShow(string state)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            if (parts[i].part != null)
            {
                parts[i].part.SetActive(state != null && parts[i].states.Contains(state));
            }
        }
    }
}
