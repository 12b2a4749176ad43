using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class StageData
	{
		public bool leftPressed;
		public bool rightPressed;
		public bool leftUsed;
		public bool rightUsed;
		public bool stageStarted;
		public bool waitForEnemiesToStartPattern;
		public int totalCoins;
		/// <summary>
		/// Reset to zero at the start of each pattern.
		/// </summary>
		public float patternTime; //accumulator for pattern spawning
		/// <summary>
		/// Template id to the number of times it was picked.
		/// </summary>
		public Dictionary<int, int> usedEnemyTemplates = new Dictionary<int, int>(); //way to store the used enemy templates for a level trial
		public List<EnemyBase> activeEnemies = new List<EnemyBase>(); //referenece to all currently active enemies
		public List<EnemyBase> activeProps = new List<EnemyBase>(); //referenece to all currently active props
		public List<EnemyToAdd> enemiesToAdd = new List<EnemyToAdd>(); //reference to all the enemies that needs to be added in the pattern, store in the order to spawn them
	}
}
