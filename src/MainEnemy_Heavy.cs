/*
 * Each Shoot starts a coroutine that fires two volleys 0.15 seconds apart. Each volley has three
 * bullets: one aimed at the ship and two turned 30 degrees to either side. The aim is worked out
 * again before the second volley, so it follows the ship's movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Heavy : MainEnemy
    {
        protected override void Shoot ()
        {
            StartCoroutine ("ShootBullets");
        }

		IEnumerator ShootBullets ()
		{
			Vector2 dir = (mainStage.ship.GetPosXY () - barrel.GetPosXY ()).normalized;
			float angle = Mathf.Atan2 (dir.y, dir.x);
			// PI/6 radians is 30 degrees, added to or taken from the aim angle.
			Vector2 dir1 = new Vector2 (Mathf.Cos (angle + (Mathf.PI / 6)), Mathf.Sin (angle + (Mathf.PI / 6)));
            Vector2 dir2 = new Vector2 (Mathf.Cos (angle - (Mathf.PI / 6)), Mathf.Sin (angle - (Mathf.PI / 6)));
			bulletsLogic.Shoot (barrel.GetPosXY (), dir, this.gameObject, enemyData.bulletType, true);
			bulletsLogic.Shoot (barrel.GetPosXY (), dir1, this.gameObject, enemyData.bulletType, false);
			bulletsLogic.Shoot (barrel.GetPosXY (), dir2, this.gameObject, enemyData.bulletType, false);
			
			// WaitForSeconds follows Unity's time scale, not this game's speedFactor.
			yield return new WaitForSeconds (0.15f);
			
			dir = (mainStage.ship.GetPosXY () - barrel.GetPosXY ()).normalized;
			angle = Mathf.Atan2 (dir.y, dir.x);
			dir1 = new Vector2 (Mathf.Cos (angle + (Mathf.PI / 6)), Mathf.Sin (angle + (Mathf.PI / 6)));
			dir2 = new Vector2 (Mathf.Cos (angle - (Mathf.PI / 6)), Mathf.Sin (angle - (Mathf.PI / 6)));
			bulletsLogic.Shoot (barrel.GetPosXY (), dir, this.gameObject, enemyData.bulletType, true);
			bulletsLogic.Shoot (barrel.GetPosXY (), dir1, this.gameObject, enemyData.bulletType, false);
			bulletsLogic.Shoot (barrel.GetPosXY (), dir2, this.gameObject, enemyData.bulletType, false);
		}
    }
}
