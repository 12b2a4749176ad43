/*
 * Grows a background ring from 1% scale by backgroundSpeed each unpaused physics tick and destroys
 * it at full scale.
 */
namespace Game {

	using UnityEngine;

	public class CircleExpand : LevelMonoBehaviour {
		private float scale = 0.01f;

		void Awake() {
			SetScaleXY(scale, scale);
		}

		void FixedUpdate() {
			if (!paused) {
				scale += Time.fixedDeltaTime * speedFactor * config.circleConfig.backgroundSpeed;
				SetScaleXY(scale, scale);

				if (scale >= 1f) {
					Destroy(gameObject);
				}
			}
		}
	}
}
