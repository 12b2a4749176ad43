/*
 * Shoots only while not moving, and otherwise does nothing.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Static : MainEnemy
    {
        protected override void Shoot ()
        {
            if (!moving)
            {
                base.Shoot ();
            }
        }
    }
}
