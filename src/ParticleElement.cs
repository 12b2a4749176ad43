/*
 * Pooled particle effect: ResetParticles restarts it from time zero, SetColors picks start colors
 * between two values, and Update returns it to ParticlesLogic once it is no longer alive.
 */
namespace Game {

	using UnityEngine;

	public class ParticleElement : LevelMonoBehaviour {
		/// <summary>
		/// Game Object (prefab) used to pool the enemy.
		/// </summary>
		[HideInInspector]
		public GameObject prefab;
		public ParticleSystem ps;

		public void ResetParticles() {
			ps.Stop();
			ps.Clear();
			ps.time = 0;
			ps.Play(true);
		}

		public void SetColors(Color c1, Color c2) {
			ParticleSystem.MainModule main = ps.main;
			main.startColor = new ParticleSystem.MinMaxGradient(c1, c2);
		}

		void Update() {
			if (ps != null && !ps.IsAlive()) {
				particlesLogic.PoolParticles(this);
			}
		}
	}
}
