/*
 * Gives level components shortcut properties to the game's logic singletons and to pause, speed,
 * config and match state. Each getter reads the matching instance again on every access instead of
 * caching it, so a getter always reflects the current object.
 */
using UnityEngine;
using Base;

namespace Game {
    public class LevelMonoBehaviour : BaseMonoBehaviour {

        [HideInInspector]
        public LevelLogic levelLogic {
            get {
                return LevelLogic.instance;
            }
        }

        [HideInInspector]
        public UILogic uiLogic {
            get {
                return UILogic.instance;
            }
        }

        [HideInInspector]
        public AudioLogic audioLogic {
            get {
                return AudioLogic.instance;
            }
        }

        [HideInInspector]
        public ParticlesLogic particlesLogic {
            get {
                return ParticlesLogic.instance;
            }
        }

        [HideInInspector]
        public EnemiesLogic enemiesLogic {
            get {
                return EnemiesLogic.instance;
            }
        }

        [HideInInspector]
        public BulletsLogic bulletsLogic {
            get {
                return BulletsLogic.instance;
            }
        }

        [HideInInspector]
        public TextLogic textLogic {
            get {
                return TextLogic.instance;
            }
        }

        [HideInInspector]
        public bool paused {
            get {
                // Pause state comes from StateManager, not from LevelLogic like the properties
                // below.
                return StateManager.instance.paused;
            }
        }

        [HideInInspector]
        public float speedFactor {
            get {
                // This and the next three properties go through LevelLogic.instance on every read,
                // so they show whatever match and config LevelLogic holds at that moment.
                return LevelLogic.instance.matchData.match_speedFactor;
            }
        }

        [HideInInspector]
        public ConfigLevel config {
            get {
                return LevelLogic.instance.config;
            }
        }

        [HideInInspector]
        public MatchData matchData {
            get {
                return LevelLogic.instance.matchData;
            }
        }

        [HideInInspector]
        public GlobalData globalData {
            get {
                return LevelLogic.instance.globalData;
            }
        }
    }
}
