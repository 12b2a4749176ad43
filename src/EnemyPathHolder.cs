/*
 * Draws editor gizmos for a path. First come four fixed wire boxes offset above the holder. Then,
 * for each child with an EnemyPathPointHolder, in child order, it draws a wire square that shifts
 * from green to red and shrinks along the path. Lines link successive points, and a blue line
 * leads to any loopTo target.
 */
using UnityEngine;

namespace Game
{
    public class EnemyPathHolder : MonoBehaviour {

        public EnemyPathType pathType;
		public int pathIndex;

        void OnDrawGizmos()
        {
            Gizmos.color = new Color(0.2f, 0.2f, 0.2f);
            Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y + 7, 0), new Vector3(6, 2, 1));
            Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y + 11, 0), new Vector3(6, 2, 1));
            Gizmos.DrawWireCube(new Vector3(transform.position.x - 2, transform.position.y + 9, 0), new Vector3(2, 6, 1));
            Gizmos.DrawWireCube(new Vector3(transform.position.x + 2, transform.position.y + 9, 0), new Vector3(2, 6, 1));

            EnemyPathPointHolder lastH = null;
            for (var i = 0; i < transform.childCount; i++) {
                var go = transform.GetChild(i);
                var h = go.GetComponent<EnemyPathPointHolder>();
                if(h != null) {
                    // Uses the index among all children, counting those without the component.
                    // Example: child 2 of 4 gives f 0.5, a yellow-brown mix and a box side of
                    // 0.15.
                    var f = (float)i / (float)transform.childCount;
                    Gizmos.color = Color.Lerp(Color.green, Color.red, f);
                    Gizmos.DrawWireCube(h.transform.position, new Vector3(0.1f + 0.1f * (1f - f), 0.1f + 0.1f * (1f - f), 1f));
                    if(lastH != null) {
                        Gizmos.DrawLine(lastH.transform.position, h.transform.position);
                    }
                    if(h.loopTo != null) {
                        Gizmos.color = Color.blue;
                        Gizmos.DrawLine(h.loopTo.transform.position, h.transform.position);
                    }

                    lastH = h;
                }
            }

        }
	
    }
}
