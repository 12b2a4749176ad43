/*
 * Behaves as MainEnemy except that Shoot does nothing.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Scout : MainEnemy
    {
        protected override void Shoot ()
        {
        }
    }
}
