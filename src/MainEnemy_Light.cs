/*
 * Adds nothing to MainEnemy, so all behaviour is inherited.
 */
using UnityEngine;
using Base;

namespace Game 
{
    public class MainEnemy_Light : MainEnemy
    {
        
    }
}
