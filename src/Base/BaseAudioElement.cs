using System;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// One sound slot: the clip and how BaseSoundManager plays it. A playing effect can be taken
    /// over by a sound of the same group, or when the pool is full by one of at least its priority.
    /// </summary>
    [Serializable]
    public class BaseAudioElement
    {
        public AudioClip audioClip;

        public float volume = 1f;

        public bool loop = false;

        public int group = 0;

        public int priority = 0;
    }
}
