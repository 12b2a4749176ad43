/*
 * Object pools for four enemy kinds: each Get method pops a deactivated instance when one is
 * stacked or instantiates the template otherwise, copies piece state from the template and
 * activates the instance, while each Pool method deactivates it and pushes it back. Circle, dodge
 * and mirror enemies share one stack per kind whatever the template, so every Get resyncs pieces
 * from the template passed in; main enemies are stacked per source prefab. Awake creates the
 * stacks and the static instance, so it must run before any call.
 */
namespace Game {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class EnemiesLogic : LevelMonoBehaviour {
		public static EnemiesLogic instance = null;

		/// <summary>
		/// Circle
		/// </summary>
		private Stack<CircleEnemy> circleEnemies;

		/// <summary>
		/// Dodge
		/// </summary>
		private Stack<DodgeEnemy> dodgeEnemies;

		/// <summary>
		/// Mirror
		/// </summary>
		private Stack<MirrorEnemy> mirrorEnemies;

		/// <summary>
		/// Main
		/// </summary>
		private Dictionary<GameObject, Stack<MainEnemy>> mainEnemies;

		void Awake() {
			instance = this;

			circleEnemies = new Stack<CircleEnemy>();
			dodgeEnemies = new Stack<DodgeEnemy>();
			mirrorEnemies = new Stack<MirrorEnemy>();

			mainEnemies = new Dictionary<GameObject, Stack<MainEnemy>>();
		}

		#region Main

		public MainEnemy GetMainEnemy(MainEnemy t) {
			MainEnemy nb = null;

			// The template's GameObject is the key, so only enemies made from that same prefab are
			// reused for it.
			if (mainEnemies.ContainsKey(t.gameObject) && mainEnemies[t.gameObject].Count > 0) {
				nb = mainEnemies[t.gameObject].Pop();
			} else {
				nb = GameObject.Instantiate(t.gameObject).GetComponent<MainEnemy>();
			}

			// Wall, rubber, rock and star types get every piece switched on; other types copy each
			// piece's active state from the template, which must have at least as many pieces as
			// the instance.
			for (int i = 0; i < nb.pieces.Count; i++) {
				//For these enemy types, activate all pieces
				if (nb.type == EnemyType.MAIN_WALL || nb.type == EnemyType.MAIN_RUBBER || nb.type == EnemyType.MAIN_ROCK || nb.type == EnemyType.MAIN_STAR) {
					nb.pieces[i].gameObject.SetActive(true);
				} else {
					nb.pieces[i].gameObject.SetActive(t.pieces[i].gameObject.activeSelf);
				}
			}

			// PoolMainEnemy files the enemy under this key when it is returned.
			nb.prefab = t.gameObject;
			nb.gameObject.SetActive(true);

			return nb;
		}
		public void PoolMainEnemy(MainEnemy e) {
			e.gameObject.SetActive(false);

			if (!mainEnemies.ContainsKey(e.prefab)) {
				mainEnemies.Add(e.prefab, new Stack<MainEnemy>());
			}

			mainEnemies[e.prefab].Push(e);
		}
		#endregion
		#region Circle
		public CircleEnemy GetCircleEnemy(CircleEnemy t) {
			CircleEnemy nb = null;

			if (circleEnemies.Count > 0) {
				nb = circleEnemies.Pop();
			} else {
				nb = GameObject.Instantiate(t.gameObject).GetComponent<CircleEnemy>();
			}

			// The circle stack is shared by all circle templates, so sprites and divisions are
			// copied too; a reused enemy then takes the new template's look and the difficulty
			// that GetDifficultyFactor derives from divisions.
			for (int i = 0; i < t.pieces.Count; i++) {
				nb.pieces[i].gameObject.SetActive(t.pieces[i].gameObject.activeSelf);
				nb.pieces[i].spriteRenderer.sprite = t.pieces[i].spriteRenderer.sprite;
				nb.pieces[i].healthySprite = t.pieces[i].healthySprite;
				nb.pieces[i].damagedSprite = t.pieces[i].damagedSprite;
				nb.pieces[i].veryDamagedSprite = t.pieces[i].veryDamagedSprite;
			}

			nb.divisions = t.divisions;
			nb.gameObject.SetActive(true);

			return nb;
		}
		public void PoolCircleEnemy(CircleEnemy e) {
			e.gameObject.SetActive(false);
			circleEnemies.Push(e);
		}
		#endregion
		#region Dodge
		public DodgeEnemy GetDodgeEnemy(DodgeEnemy t) {
			DodgeEnemy nb = null;

			if (dodgeEnemies.Count > 0) {
				nb = dodgeEnemies.Pop();
			} else {
				nb = GameObject.Instantiate(t.gameObject).GetComponent<DodgeEnemy>();
			}

			for (int i = 0; i < t.pieces.Count; i++) {
				nb.pieces[i].gameObject.SetActive(t.pieces[i].gameObject.activeSelf);
			}

			nb.gameObject.SetActive(true);
			return nb;
		}
		public void PoolDodgeEnemy(DodgeEnemy e) {
			e.gameObject.SetActive(false);
			dodgeEnemies.Push(e);
		}
		#endregion
		#region Mirror
		public MirrorEnemy GetMirrorEnemy(MirrorEnemy t) {
			MirrorEnemy nb = null;

			if (mirrorEnemies.Count > 0) {
				nb = mirrorEnemies.Pop();
			} else {
				nb = GameObject.Instantiate(t.gameObject).GetComponent<MirrorEnemy>();
			}

			for (int i = 0; i < t.pieces.Count; i++) {
				nb.pieces[i].gameObject.SetActive(t.pieces[i].gameObject.activeSelf);
			}

			nb.gameObject.SetActive(true);
			return nb;
		}
		public void PoolMirrorEnemy(MirrorEnemy e) {
			e.gameObject.SetActive(false);
			mirrorEnemies.Push(e);
		}


		#endregion
	}
}
