/*
 * Charges before firing. When its shot timer fires while it is stopped, it shows charging
 * particles for 1 second, plays the charged sound and particles, and waits 0.5 seconds more. It
 * then fires one aimed bullet only if it still is not moving.
 */
using Base;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class MainEnemy_Charger : MainEnemy
    {
        public GameObject chargingParticles;

        protected override void Shoot()
        {
            if (!moving)
            {
                // Started by name, so ResetEnemy's StopAllCoroutines cancels an unfinished charge.
                StartCoroutine("ShootBullets");
            }
        }

        IEnumerator ShootBullets()
        {
            chargingParticles.SetActive(true);
            yield return new WaitForSeconds(1f);
            chargingParticles.SetActive(false);
            SoundManager.instance.PlaySound(audioLogic.enemyLaserCharged);
            particlesLogic.ShowParticles(particlesLogic.enemyLaserCharged, barrel.GetPosXY(), color1, color2);
            yield return new WaitForSeconds(0.5f);

            if (!moving)
            {
                // Aim is taken at the moment of firing, not when charging began.
                Vector2 c = (mainStage.ship.GetPosXY() - barrel.GetPosXY()).normalized;

                bulletsLogic.Shoot(barrel.GetPosXY(), c, gameObject, enemyData.bulletType, true);
            }
        }
    }
}
