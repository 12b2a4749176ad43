/*
 * Holds the audio elements the game plays, assigned in the Unity inspector and grouped as music,
 * bullets, enemies, ship, stage and UI. Awake publishes the component through a static instance so
 * other code can reach it without a scene lookup. BulletsLogic, for example, picks one of these
 * elements per shot and hands it to SoundManager.PlaySound.
 */
using UnityEngine;
using Base;

namespace Game
{
    public class AudioLogic : LevelMonoBehaviour
    {
        #region Static Fields
        /// <summary>
        /// Stays null until Awake runs on an instance. If several instances exist, the last one to
        /// run Awake replaces the earlier ones.
        /// </summary>
        public static AudioLogic instance = null;
        #endregion Static Fields

        #region Public Fields
        /// <summary>
        /// A field left unassigned in the inspector stays null, and any caller that plays it
        /// receives that null element.
        /// </summary>
        [Header("Music")]
        public BaseAudioElement songMainStage;
        public BaseAudioElement songOtherStage;
        
        /// <summary>
        /// BulletsLogic.Shoot chooses among these three: bulletMainShip for ship shots,
        /// bulletMainLaser for lasers, and bulletEnemy for every other bullet type.
        /// </summary>
        [Header("Bullet Effects")]
        public BaseAudioElement bulletEnemy;
        public BaseAudioElement bulletMainShip;
        public BaseAudioElement bulletMainLaser;

        [Header("Enemies")]
        public BaseAudioElement enemyBounce;
        public BaseAudioElement enemyDestroy;
        public BaseAudioElement enemyHit;
        public BaseAudioElement enemyHitWall;
        public BaseAudioElement enemyHitMetal;
        public BaseAudioElement enemyReflect;
        public BaseAudioElement enemyLaserCharged;

        [Header("Ship")]
        public BaseAudioElement shipCharge;
        public BaseAudioElement shipDestroy;
        public BaseAudioElement shipHeal;
        public BaseAudioElement shipHit;
        public BaseAudioElement shipLoseCoins;
        public BaseAudioElement shipShield;
        public BaseAudioElement shipShieldAbsorb;
        public BaseAudioElement shipShieldReflect;
        public BaseAudioElement shipExtraShieldHit;
        public BaseAudioElement shipExtraShieldRecharged;
        public BaseAudioElement shipCircleMove;
        public BaseAudioElement shipDodgeMove;
        public BaseAudioElement shipNotEnoughShield;
        public BaseAudioElement shipNotEnoughAmmo;

        [Header("Stage")]
        public BaseAudioElement stageSwitch;
        public BaseAudioElement victory;

        [Header("UI")]
        public BaseAudioElement buttonPress;
        public BaseAudioElement shopBuy;
        public BaseAudioElement notEnoughCoins;
        #endregion Public Fields

        #region Unity Methods
        private void Awake()
        {
            // This is set in Awake rather than Start, so other scripts can read the instance from
            // their own Start methods.
            instance = this;
        }
        #endregion Unity Methods
    }
}
