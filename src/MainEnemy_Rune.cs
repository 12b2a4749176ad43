/*
 * The rune spins without shooting. Killing it runs the normal kill first and then forces the stage
 * to end.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Rune : MainEnemy
    {
        protected override void Shoot ()
        {
        }

        protected override void FixedUpdate ()
        {
            base.FixedUpdate ();
            if (!paused)
            {
                SetRotZ (Time.fixedDeltaTime * speedFactor * speedModifier * 60, true);
            }
        }

        public override void Kill ()
        {
            base.Kill ();
            mainStage.ForceEndStage (false);
        }
    }
}
