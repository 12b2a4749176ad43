/*
 * Game-side sound manager; any behavior comes from BaseSoundManager<SoundManager>.
 */
using UnityEngine;
using Base;

namespace Game
{
    public class SoundManager : BaseSoundManager<SoundManager>
    {
    }
}
