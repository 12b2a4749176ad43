using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Utils : MonoBehaviour{

        /// <summary>
        /// Shuffles the list in place by swapping each index with a randomly chosen one.
        /// </summary>
        public static void ShufflePatternsList(List<EnemyPattern> list)  
        {  
            for (var i = 0; i < list.Count; i++) {
                var tmp = list[i];
                // The int Range excludes its upper bound, so indices run 0 to Count-2; for 5
                // items, 0 to 3.
                var randomIndex = UnityEngine.Random.Range(0,list.Count-1);
                tmp = list[i];
                list[i] = list[randomIndex];
                list[randomIndex] = tmp;
            }
       } 
	
    }
}
