/*
 * Maps scene names to build indices for SceneManager.LoadScene. Loading a name that is not listed
 * throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Scenes {
    public static  Dictionary<string, int> dicts;    
    static Scenes()
    {
        dicts = new Dictionary<string, int>();
        dicts.Add("Menu", 1);
        dicts.Add("Game", 2);
        dicts.Add("Achievements", 3);
        dicts.Add("AchievementsDetail", 4);
        dicts.Add("Score", 5);
    }

}
