/*
 * Per-point scene data; EnemyPathHolder draws a blue line to any loopTo that is set.
 */
using UnityEngine;

namespace Game
{
	public class EnemyPathPointHolder : MonoBehaviour {

		public float waitTime;
		public EnemyPathPointHolder loopTo;
	
    }
}
