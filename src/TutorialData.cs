/*
 * Serializable tutorial progress flags: five main-stage steps, one per side stage and one for
 * finishing the first level.
 */
namespace Game {
	using System;

	[Serializable]
	public class TutorialData {
		public bool stageMainHoldCompleted;
		public bool stageMainShootCompleted;
		public bool stageMainShieldCompleted;
		public bool stageMainBarsCompleted;
		public bool stageMainChargeCompleted;

		public bool stageDodgeCompleted;
		public bool stageMirrorCompleted;
		public bool stageCircleCompleted;

		public bool firstLevelCompleted;

		public TutorialData() {
		}
	}
}
