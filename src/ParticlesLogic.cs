/*
 * Pools particle effects per source prefab. ShowParticles reuses a stacked instance or
 * instantiates the template, then records the prefab, parents it here, places and colors it,
 * restarts it and activates it; PoolParticles deactivates it and stacks it under that prefab.
 */
namespace Game {
	using UnityEngine;
	using System.Collections.Generic;

	//----- ParticlesLogic -----
	public class ParticlesLogic : LevelMonoBehaviour {
		public static ParticlesLogic instance = null;

		/// <summary>
		/// Constraints for Particles
		/// </summary>
		public ParticleElement shipHeal;
		public ParticleElement hit;
		public ParticleElement destroy;
		public ParticleElement shipLoseCoins;
		public ParticleElement runeDestroy;
		public ParticleElement bossDestroy;
		public ParticleElement bulletReflect;
		public ParticleElement bulletAbsorb;

		public ParticleElement enemyLaserCharged;

		/// <summary>
		/// Dictionary of pool particles.
		/// </summary>
		private Dictionary<GameObject, Stack<ParticleElement>> particles;

		//----- Awake -----
		void Awake() {
			instance = this;

			particles = new Dictionary<GameObject, Stack<ParticleElement>>();
		}

		//----- ShowParticles -----
		public ParticleElement ShowParticles(ParticleElement t, Vector2 pos, Color c1, Color c2) {
			ParticleElement p = null;

			// Reuse is per template GameObject, so each effect kind keeps its own stack.
			if (particles.ContainsKey(t.gameObject) && particles[t.gameObject].Count > 0) {
				p = particles[t.gameObject].Pop();
			} else {
				p = GameObject.Instantiate(t.gameObject).GetComponent<ParticleElement>();
			}

			// PoolParticles uses this as its key, so it is set before the effect can finish and
			// return itself.
			p.prefab = t.gameObject;
			p.transform.SetParent(transform);
			p.SetPosXY(pos);

			p.SetColors(c1, c2);

			p.ResetParticles();
			p.gameObject.SetActive(true);
			return p;
		}

		public void PoolParticles(ParticleElement p) {
			p.gameObject.SetActive(false);

			if (!particles.ContainsKey(p.prefab)) {
				particles.Add(p.prefab, new Stack<ParticleElement>());
			}

			particles[p.prefab].Push(p);
		}
	}
}
