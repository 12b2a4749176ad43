/*
 * Holds the shared lifecycle of every enemy. ResetEnemy loads the type's EnemyData from config and
 * refills every piece's health. TakeDamage lowers one piece's health and hides the piece at zero;
 * once no active piece has health left, the enemy is eliminated, which by default kills it. Kill
 * removes the enemy from the current stage's prop or enemy list and returns it to the pool through
 * the subclass's PoolEnemy. SetPath copies a path definition, resolving loop counts and waits, and
 * OnDrawGizmos draws that copy in the editor.
 */
using Base;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public abstract class EnemyBase : LevelMonoBehaviour
    {
        public EnemyType type;
        public Color color1;
        public Color color2;
        public List<EnemyPiece> pieces;

        [HideInInspector] public EnemyPath path;
        [HideInInspector] public StageBase parentStage;
        [HideInInspector] public EnemyData enemyData;

        //Setup----------------------------------------
        public virtual void ResetEnemy()
        {
            // Stops coroutines so a pooled enemy's earlier path following cannot keep running
            // after reuse.
            StopAllCoroutines();

            // enemyData is reloaded by type on every reset, so speed, health and other fields come
            // fresh from config.
            enemyData = config.GetEnemyData(type);

            SetPiecesHealth(enemyData.health);
        }

        protected virtual void SetPiecesHealth(int h)
        {
            foreach (EnemyPiece piece in pieces)
            {
                piece.health = h;
                // Setting maxHealth equal to health makes UpdateSprite show the healthy sprite.
                piece.maxHealth = h;
                piece.UpdateSprite();
            }
        }

        //Difficulty-----------------------------------
        public virtual float GetDifficultyFactor()
        {
            return 1f;
        }

        //Take Damage----------------------------------
        public virtual bool TakeDamage(int damage, EnemyPiece contact, GameObject source = null)
        {
            EnemyPiece piece = contact.GetComponent<EnemyPiece>();

            // A null or already-dead piece is ignored and returns false, so extra hits on a
            // destroyed piece do not count.
            if (piece != null && piece.health > 0)
            {
                piece.health -= damage;
                piece.UpdateSprite();


                if (piece.health <= 0)
                {
                    piece.ShowDestroyEffect();

                    // An inactive piece no longer counts as alive or toward difficulty.
                    piece.gameObject.SetActive(false);
                    if (!IsStillAlive())
                    {
                        Eliminate(source);
                    }
                }
                else
                {
                    piece.ShowHitEffect();
                }

                // True means the hit was applied, whether or not it was lethal.
                return true;
            }

            return false;
        }

        protected virtual bool IsStillAlive()
        {
            foreach (EnemyPiece piece in pieces)
            {
                // A piece counts only while it is both active and above zero health.
                if (piece.gameObject.activeSelf && piece.health > 0)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void Eliminate(GameObject source)
        {
            Kill();
        }

        //Kill and Disappear-----------------------------
        public virtual void Kill()
        {
            StopAllCoroutines();

            // With no current stage, Kill does nothing further: the enemy is neither removed nor
            // pooled.
            if (levelLogic.currentStage != null)
            {
                if (enemyData.isProp)
                {
                    levelLogic.currentStage.RemoveProp(this);
                    PoolEnemy();
                }
                else
                {
                    levelLogic.currentStage.RemoveEnemy(this);
                    PoolEnemy();
                }
            }
        }

        //Path-----------------------------------------------
        public virtual void SetPath(EnemyPath enemyPath, bool infiniteLoops)
        {
            if (enemyPath != null && enemyPath.points.Count > 0)
            {
                // Builds a fresh copy so FollowPoints can count down each point's n without
                // changing the shared path definition.
                path = new EnemyPath();
                foreach (EnemyPathPoint point in enemyPath.points)
                {
                    EnemyPathPoint p = new EnemyPathPoint() { l = point.l };
                    // l is the index to loop back to; a negative l means no loop and n keeps its
                    // default.
                    if (p.l >= 0)
                    {
                        if (infiniteLoops)
                        {
                            p.n = int.MaxValue;
                        }
                        else
                        {
                            switch (enemyPath.pathType)
                            {
                                case EnemyPathType.LOOP_MEDIUM:
                                    // Example: enemyLoops_medium 2 in PATIENT style gives 4 loops.
                                    p.n = config.mainConfig.enemyLoops_medium * (matchData.match_style == StyleType.PATIENT ? 2 : 1);
                                    break;
                                case EnemyPathType.LOOP_LARGE:
                                    p.n = config.mainConfig.enemyLoops_large * (matchData.match_style == StyleType.PATIENT ? 2 : 1);
                                    break;
                                default:
                                    p.n = 1;
                                    break;
                            }
                        }
                    }
                    p.p = point.p;
                    // Under infinite loops, any positive wait becomes int.MaxValue seconds, so the
                    // enemy stays at that point; zero waits stay zero.
                    if (point.w > 0 && infiniteLoops)
                    {
                        p.w = int.MaxValue;
                    }
                    else
                    {
                        p.w = point.w;
                    }

                    path.points.Add(p);
                }
            }
            else
            {
                // A null or empty path clears path, and FollowPoints then does nothing.
                path = null;
            }
        }

        protected virtual void OnDrawGizmos()
        {
            if (path != null && path.points.Count > 0)
            {
                // Path points are relative to the parent's position.
                Vector3 parentPos = new Vector3(transform.parent.position.x, transform.parent.position.y, 0f);
                EnemyPathPoint lastPoint = null;
                for (int i = 0; i < path.points.Count; i++)
                {
                    EnemyPathPoint point = path.points[i];
                    // v runs from 0 at the first point to 1 at the last. Colour goes from green to
                    // red, and the cube shrinks from 0.2 to 0.1 wide.
                    float v = (float)i / (float)(path.points.Count - 1);
                    Gizmos.color = Color.Lerp(Color.green, Color.red, v);
                    Gizmos.DrawCube((Vector3)point.p + parentPos, new Vector3(0.1f + 0.1f * (1 - v), 0.1f + 0.1f * (1 - v), 1f));

                    if (lastPoint != null)
                    {
                        Gizmos.DrawLine((Vector3)lastPoint.p + parentPos, (Vector3)point.p + parentPos);
                    }
                    if (point.l >= 0)
                    {
                        Gizmos.color = Color.blue;
                        // A blue line joins the loop target to the point that loops back to it.
                        Gizmos.DrawLine((Vector3)path.points[point.l].p + parentPos, (Vector3)point.p + parentPos);
                    }
                    lastPoint = point;
                }
            }
        }

        //Visuals--------------------------------------------
        public void TransitionPiecesIn()
        {
            foreach (EnemyPiece piece in pieces)
            {
                BaseTransition2D.StartTransitionIn(piece.gameObject, BaseTransition2D.Transition2DInType.fade, 0f, 0.25f);
            }

            BaseTransition2D.StartTransitionIn(gameObject, BaseTransition2D.Transition2DInType.fade, 0f, 0.25f);
        }

        public void TransitionPiecesOut()
        {
            // maxTime ends as the longest wait plus fade time among active pieces, so pooling
            // waits until every piece has faded.
            float maxTime = 0;
            foreach (EnemyPiece piece in pieces)
            {
                if (piece.gameObject.activeSelf)
                {
                    BaseTransition2D t = BaseTransition2D.StartTransitionOut(piece.gameObject, BaseTransition2D.Transition2DOutType.fade, 0f, 0.25f, false);
                    if (t.transitionOutWait + t.transitionOutTime > maxTime)
                    {
                        maxTime = t.transitionOutTime + t.transitionOutWait;
                    }
                }
            }

            BaseTransition2D.StartTransitionOut(gameObject, BaseTransition2D.Transition2DOutType.fade, 0f, 0.25f, false);

            // Invoke calls PoolEnemy by its name string; the enemy's own fade is not included in
            // maxTime.
            Invoke("PoolEnemy", maxTime);
        }

        public abstract void PoolEnemy();
    }
}
