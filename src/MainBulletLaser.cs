/*
 * A laser is a one-shot hit scan. Its first SetVelocity casts a box along the direction, applies
 * each hit through CheckCollision and draws a line out to the nearest hit that used up the shot.
 * It then lasts 0.1 scaled seconds before its timer pools it.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game 
{
	public class MainBulletLaser : MainBullet
	{
		public LineRenderer lineRenderer;

		private bool spent;
        private float time = 0.1f;

        public override void ResetBullet ()
        {
            base.ResetBullet ();
            time = 0.1f;
			spent = false;
        }

        public override void SetVelocity (float spd, Vector2 dir)
        {
			// The spent flag makes later calls, such as SetSpeedModifier from speed fields, do
			// nothing.
			if (!spent)
			{
				spent = true;
				speed = spd;
				direction = dir.normalized;

				float distance = uiLogic.configUI.screenHeight;

				Vector2 posi2 = (Vector2)new Vector3 (GetPosX (), GetPosY ());
				RaycastHit2D[] allHits = Physics2D.BoxCastAll(posi2, Vector2.one * 0.15f, 0, direction.normalized, uiLogic.configUI.screenHeight);
				foreach (RaycastHit2D hit in allHits)
				{
					// The beam is cut to the shortest distance among hits that used up the shot.
					// Double-hit pass-throughs return false, so the beam reaches past them.
					if (!madeDamage && CheckCollision (hit.collider, hit.point))
					{
						if (hit.distance < uiLogic.configUI.screenHeight)
						{
							distance = Mathf.Min(distance, hit.distance);
						}
					}
				}

				Vector3 endPoint = new Vector3(posi2.x + direction.x * distance, posi2.y + direction.y * distance, this.transform.position.z);

				lineRenderer.SetPosition(0, posi2);
				lineRenderer.SetPosition(1, endPoint);
			}
        }

        protected override void FixedUpdate ()
        {
            if (!paused)
            {
                time -= Time.fixedDeltaTime * speedFactor;
                if (time <= 0)
                {
                    bulletsLogic.PoolBullet (this);
                }
            }
        }

		/// <summary>
		/// Left empty so that CheckCollision cannot pool the laser mid-cast and the beam stays
		/// drawn until its timer runs out.
		/// </summary>
		public override void PoolBullet ()
		{
		}
	}
}
