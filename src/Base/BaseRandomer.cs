using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Hands out 0..count-1 in rounds: each value once per round, in a new random order each round.
    /// </summary>
    public class BaseRandomer
    {
        private int count;
        private List<int> round = new List<int>();

        public BaseRandomer(int count)
        {
            this.count = count;
        }

        /// <summary>
        /// The next value of the round; a new shuffled round starts when the last one is used up.
        /// </summary>
        public int GetRoundRobin()
        {
            if (round.Count == 0)
            {
                for (int i = 0; i < count; i++)
                {
                    round.Insert(Random.Range(0, round.Count + 1), i);
                }
            }
            int next = round[0];
            round.RemoveAt(0);
            return next;
        }
    }
}
