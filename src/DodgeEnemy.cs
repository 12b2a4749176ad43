/*
 * Drives a dodge-stage enemy that falls straight down while each active piece also slides down
 * inside it at its own speed. SetPiecesOffset, called after ResetEnemy, lifts each piece to a
 * random height and picks a speed so every piece reaches local y 0 just as the enemy reaches the
 * ship's height. FixedUpdate moves both and kills the enemy once it drops below y = -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class DodgeEnemy : EnemyBase
    {
        [HideInInspector] public DodgeStage dodgeStage;

        /// <summary>
        /// Indexed in parallel with pieces. ResetEnemy must clear it before SetPiecesOffset adds to
        /// it, or a pooled enemy's indices would point at stale speeds.
        /// </summary>
        private List<float> piecesSpeed = new List<float>();

        public override void ResetEnemy()
        {
            base.ResetEnemy();

            piecesSpeed.Clear();
        }

        protected virtual void FixedUpdate()
        {
            if (!paused)
            {
                // Below -1 the enemy is off the bottom of the screen and is killed, which returns
                // it to the pool.
                if (GetPosY() < -1)
                {
                    Kill();
                }
                else
                {
                    SetPosY(-Time.fixedDeltaTime * speedFactor * enemyData.speed, true);

                    UpdatePiecesPosition();
                }
            }
        }

        public override float GetDifficultyFactor()
        {
            int activePieces = 0;
            foreach (EnemyPiece piece in pieces)
            {
                if (piece.gameObject.activeSelf) activePieces++;
            }

            // Fraction of pieces still shown; 3 of 4 active gives 0.75.
            return (float)activePieces / pieces.Count;
        }

        private void UpdatePiecesPosition()
        {
            for (int i = 0; i < pieces.Count; i++)
            {
                EnemyPiece piece = pieces[i];
                if (piece.gameObject.activeSelf)
                {
                    // This relies on SetPiecesOffset having filled one speed per piece.
                    float speed = piecesSpeed[i];
                    piece.transform.localPosition = new Vector3(piece.transform.localPosition.x, piece.transform.localPosition.y - speed * Time.fixedDeltaTime * speedFactor, piece.transform.localPosition.z);
                }
            }
        }

        public void SetPiecesOffset(int v)
        {
            // Time at speed factor 1 for the enemy to fall to the ship's height; FixedUpdate scales
            // the enemy's and the pieces' moves alike.
            float maxDiff = (GetPosY() - parentStage.ship.GetPosY()) / enemyData.speed;

            foreach (EnemyPiece piece in pieces)
            {
                // Offset is rounded to whole units, from 0 up to 3 + 3v/50. With both random
                // values at 0.5 and v = 50, it is 1.5 + 1.5 = 3.
                float randomOffset = Random.value * 3f;
                randomOffset += Random.value * 3f * v / 50f;
                randomOffset = Mathf.Round(randomOffset);
                piece.transform.localPosition = new Vector3(piece.transform.localPosition.x, randomOffset, piece.transform.localPosition.z);

                // Example: the enemy is 10 units above the ship with speed 2, so maxDiff is 5; an
                // offset of 3 gives a piece speed of 0.6 and reaches 0 after 5 scaled seconds.
                piecesSpeed.Add(randomOffset / maxDiff);
            }
        }

        public override void PoolEnemy()
        {
            enemiesLogic.PoolDodgeEnemy(this);
        }
    }
}
