/*
 * Draws evenly spaced divider marks over a health bar, one fewer than the ship's maximum health,
 * and rebuilds them only when that count changes.
 */
using UnityEngine;
using Base;
using System.Collections.Generic;

namespace Game
{
	public class ShipHealthSeparators : LevelMonoBehaviour 
	{
		public GameObject separatorPrefab;

		List<GameObject> separators = new List<GameObject>();

		public void UpdateSeparators()
		{
			if(matchData.ship_maxHealth-1 != separators.Count)
			{
				RectTransform parent = GetComponent<RectTransform>();

				foreach(GameObject obj in separators)
				{
					Destroy(obj);
				}
				separators.Clear();

				for(int i=1; i<matchData.ship_maxHealth; i++)
				{
					GameObject obj = (GameObject)Instantiate(separatorPrefab, transform);
					RectTransform transf = obj.GetComponent<RectTransform>();
					// Divider i sits at i/max of the parent's width; with max 4 and a width of
					// 200, the dividers land at 50, 100 and 150.
					transf.anchoredPosition = new Vector2( i * (parent.rect.width/matchData.ship_maxHealth), 0);
					transf.localScale = Vector3.one;

					separators.Add(obj);
				}
			}
		}
	}
}
