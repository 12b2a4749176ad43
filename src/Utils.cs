using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Utils : MonoBehaviour{

        /// <summary>
        /// Shuffles the list in place by swapping each index with a randomly chosen one at or after
        /// it, so every order is equally likely.
        /// </summary>
        public static void ShufflePatternsList(List<EnemyPattern> list)  
        {  
            for (var i = 0; i < list.Count; i++) {
                var tmp = list[i];
                // The int Range excludes its upper bound, so indices run i to Count-1.
                var randomIndex = UnityEngine.Random.Range(i,list.Count);
                tmp = list[i];
                list[i] = list[randomIndex];
                list[randomIndex] = tmp;
            }
       } 
	
    }
}
