using UnityEngine;

namespace Game
{
    public class EnemyToAdd
    {
        public EnemyBase enemyBase;
        public EnemyPath path;
        public bool infinteLoop;
        /// <summary>
        /// The value is read as coins on the main stage, as scale on the circle stage and as the
        /// piece offset on the dodge stage.
        /// </summary>
        public int value; //Can be coins on main stage or scale on circle stage
        public float time;
        public bool isPersistent;
    }
}
