// Stand-in for the rate prompt (VascoGames.Rateme): prints `rate ID` and shows the prompt the first time
// that id completes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VascoGames.Rateme
{
    public class RatemeLevelHandler
    {
        internal static RatemeLevelHandler instance;
        readonly HashSet<string> completed = new HashSet<string>();

        public static RatemeLevelHandler GetInstance()
        {
            return instance ?? (instance = new RatemeLevelHandler());
        }

        public void CompleteLevel(string levelId, Action onShow)
        {
            Engine.Print("rate " + levelId);
            if (completed.Add(levelId))
            {
                onShow();
            }
        }
    }
}
