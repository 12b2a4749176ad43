/*
 * The teleporter jumps its path progress ahead by warpTime once the cooldown has passed.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Teleporter : MainEnemy
    {
        protected float warpCooldown;

        protected override void Move ()
        {
            warpCooldown += Time.fixedDeltaTime * speedFactor * speedModifier;
            // A jump needs at least 0.3 of progress and more than warpTime plus 0.3 left. With a
            // total of 5 and warpTime 1, it jumps only while 0.3 < movingTime < 3.7.
            if (warpCooldown > config.mainConfig.enemy_teleporter_warpCooldown &&
                movingTotalTime - 0.3f - movingTime > config.mainConfig.enemy_teleporter_warpTime && movingTime > 0.3f)
            {
                movingTime += config.mainConfig.enemy_teleporter_warpTime;
                warpCooldown = 0;
            }
            base.Move ();
        }
    }
}
