/*
 * A singleton that fades the global AudioListener volume, crossfades a single music AudioSource,
 * and keeps a capped pool of child AudioSources for effects. Each frame, Update moves realVolume
 * toward masterVolume, or toward 0 while master is muted, by unscaled delta time, so a full swing
 * of 1 takes about a second even when time is scaled. Music fades run as coroutines started by
 * string name so later calls can stop them by name. ChangeMusic chains FadeOutMusic and then
 * FadeInMusic. The effect pool maps each source to the element last played on it, and PlaySound
 * picks sources by group and priority from that map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public abstract class BaseSoundManager<T> : BaseSingleton<T> where T : BaseSoundManager<T>
    {
        protected bool muteMusic = false;
        protected bool muteEffects = false;
        protected bool muteMaster = false;

        [HideInInspector]
        public float masterVolume = 1f;

        [HideInInspector]
        public int maxConcurrentEffects = 3;

        /// <summary>
        /// Starts at 0, so on start the listener fades up from silence to masterVolume over roughly
        /// masterVolume seconds.
        /// </summary>
        protected float realVolume = 0;

        protected AudioSource musicAudioSource;
        protected Dictionary<AudioSource, BaseAudioElement> effectsAudioSources;

        protected float lastMusicVolume = 1f;

        protected override void Awake()
        {
            base.Awake();

            // Uses an AudioSource already on this object for music if there is one; otherwise it
            // adds one below.
            musicAudioSource = GetComponent<AudioSource>();
            effectsAudioSources = new Dictionary<AudioSource, BaseAudioElement>();

            if(musicAudioSource == null)
            {
                musicAudioSource = this.gameObject.AddComponent<AudioSource>();
            }
        }

		protected virtual void Update()
        {

            if (muteMaster)
            {
                if(realVolume > 0)
                {
                    // Example: a drop from 1 to 0 at 30 frames per second takes about 30 frames of
                    // roughly 0.033 each. The clamp keeps the value within 0 to 1.
                    realVolume -= Time.unscaledDeltaTime;
                    realVolume = Mathf.Clamp(realVolume, 0,1);
                    AudioListener.volume = realVolume;
                }
            }
            else
            {
                if (realVolume < masterVolume)
                {
                    realVolume += Time.unscaledDeltaTime;
                    realVolume = Mathf.Clamp(realVolume, 0, 1);
                    AudioListener.volume = realVolume;
                }
                else if (realVolume > masterVolume)
                {
                    realVolume -= Time.unscaledDeltaTime;
                    realVolume = Mathf.Clamp(realVolume, 0, 1);
                    AudioListener.volume = realVolume;
                }

            }
           
        }

        /// <summary>
        /// With immediate set, the listener drops to 0 at once whichever way mute goes. When
        /// unmuting, Update then fades it back up.
        /// </summary>
        public virtual void MuteMaster(bool mute, bool immediate=false)
        {
            muteMaster = mute;
            if (immediate)
            {
                realVolume = 0;
                AudioListener.volume = realVolume;
            }
        }

        public virtual void MuteMusic(bool mute)
        {
            muteMusic = mute;
            if(mute)
            {
                musicAudioSource.volume = 0;
            }
            else
            {
                // lastMusicVolume is the volume of the element most recently passed to PlayMusic
                // with a new clip.
                musicAudioSource.volume = lastMusicVolume;
            }
        }

        public virtual void MuteEffects(bool mute)
        {
            muteEffects = mute;
        }

        public virtual void PlayMusic(BaseAudioElement audioElement)
        {
            // Asking for the clip already loaded does nothing. The named fades are stopped first,
            // which works only because they were started by string name.
            if (audioElement.audioClip != null && musicAudioSource.clip != audioElement.audioClip)
            {
                lastMusicVolume = audioElement.volume;
                StopCoroutine("ChangeMusic");
                StopCoroutine("FadeOutMusic");
                StopCoroutine("FadeInMusic");
                if (musicAudioSource.isPlaying)
                {
                    StartCoroutine("ChangeMusic", audioElement);
                }
                else
                {
                    StartCoroutine("FadeInMusic", audioElement);
                }
            }
        }

        protected virtual IEnumerator FadeOutMusic()
        {
            // Captures the starting volume, so each 0.1 second step removes a tenth of it. From
            // 0.8 that is steps of 0.08, about one second to silence.
            var delta = musicAudioSource.volume;
            while (musicAudioSource.isPlaying && musicAudioSource.volume > 0)
            {
                musicAudioSource.volume -= delta * 0.1f;
                yield return new WaitForSecondsRealtime(0.1f);
            }
            musicAudioSource.volume = 0;
            musicAudioSource.Stop();
        }

        protected virtual IEnumerator ChangeMusic(BaseAudioElement changeMusicData)
        {
            // Yielding the started coroutine waits for it to finish before the fade-in starts.
            yield return StartCoroutine("FadeOutMusic");
            yield return StartCoroutine("FadeInMusic", changeMusicData);
        }

        protected virtual IEnumerator FadeInMusic(BaseAudioElement changeMusicData)
        {
            musicAudioSource.clip = changeMusicData.audioClip;
            musicAudioSource.loop = changeMusicData.loop;
            musicAudioSource.Play();
            // Set after Play so the new clip starts silent and then rises.
            musicAudioSource.volume = 0;

            var delta = changeMusicData.volume;
            // The loop ends early if a non-looping clip finishes or the music is muted.
            while (!muteMusic && musicAudioSource.isPlaying && musicAudioSource.volume < changeMusicData.volume)
            {
                // Example: a target of 0.6 rises in steps of 0.06 every 0.1 seconds of real time.
                musicAudioSource.volume += delta * 0.1f;
                yield return new WaitForSecondsRealtime(0.1f);
            }

            // Snaps to the exact target after float steps; muted music stays silent.
            musicAudioSource.volume = muteMusic ? 0 : changeMusicData.volume;
        }
        public virtual void StopMusic()
        {
            StopCoroutine("ChangeMusic");
            StopCoroutine("FadeOutMusic");
            StopCoroutine("FadeInMusic");
            // Fades down from whatever volume a stopped fade left behind.
            StartCoroutine("FadeOutMusic");
        }

        public virtual void PlaySound(BaseAudioElement audioElement)
        {
            if(!muteEffects && audioElement!=null && audioElement.audioClip != null && audioElement.volume > 0)
            {
                AudioSource audioSource = null;
                // The search takes the first source, in dictionary order, that is idle or last
                // played the same group. minPriority only covers entries seen up to that pick, so
                // it is the pool minimum only when nothing is picked.
                int minPriority = int.MaxValue;
                foreach (KeyValuePair<AudioSource, BaseAudioElement> kp in effectsAudioSources)
                {
                    if (audioSource == null)
                    {
                        if (!kp.Key.isPlaying || kp.Value.group == audioElement.group)
                        {
                            audioSource = kp.Key;
                        }
                        minPriority = Mathf.Min(minPriority, kp.Value.priority);
                    }
                }

                if (audioSource == null)
                {
                    if (effectsAudioSources.Count < maxConcurrentEffects)
                    {
                        GameObject go = new GameObject("AudioSource");
                        go.transform.SetParent(this.transform);
                        audioSource = go.AddComponent<AudioSource>();
                        effectsAudioSources.Add(audioSource, audioElement);
                    }
                    else if (minPriority <= audioElement.priority)
                    {
                        foreach (KeyValuePair<AudioSource, BaseAudioElement> kp in effectsAudioSources)
                        {
                            if (audioSource == null && kp.Value.priority == minPriority)
                            {
                                audioSource = kp.Key;
                            }
                        }
                    }

                }

                if (audioSource != null)
                {
                    // Stops what was playing and records the new element, so later group and
                    // priority checks see this sound.
                    audioSource.Stop();
                    effectsAudioSources[audioSource] = audioElement;
                    audioSource.volume = audioElement.volume;
                    audioSource.loop = audioElement.loop;
                    audioSource.clip = audioElement.audioClip;
                    audioSource.Play();
                }
            }  
        }

        public virtual void StopSound(BaseAudioElement audioElement)
        {
            if (audioElement !=null && audioElement.audioClip != null)
            {
               
                foreach (KeyValuePair<AudioSource, BaseAudioElement> kp in effectsAudioSources)
                {
                    // Matches by clip, so every pooled source playing that clip stops, whichever
                    // element started it.
                    if (kp.Key.clip == audioElement.audioClip && kp.Key.isPlaying)
                    {
                        kp.Key.Stop();
                    }
                }
            }
        }

        public virtual void StopAllSounds()
        {
            // Affects only the effect pool; music keeps playing.
            foreach (KeyValuePair<AudioSource, BaseAudioElement> kp in effectsAudioSources)
            {
                if (kp.Key.isPlaying)
                {
                    kp.Key.Stop();
                }
            }
        }
    }
}
