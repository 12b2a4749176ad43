/*
 * Scrolls up to four optional sprite layers and fades the camera's background colour during fixed
 * updates, and swaps those layers in and out for each match level. SetSpeed supplies the scroll
 * speed, and the parallax pair moves three times as far per step as the back pair, since their
 * factors are 1.5 and 0.5. TransitionBackgroundIn picks the sprites and target colour by clamped
 * match level and sets colorTime, which FixedUpdate then counts down to drive the fade. When a
 * transition animator is assigned, both transitions show the layers only inside a mask and start a
 * coroutine that later clears the mask. That coroutine also resets the animator, and
 * TransitionBackgroundOut relies on it to hide the layers. While paused is set, neither the fade
 * nor the scrolling advances.
 */
namespace Game
{
    using System.Collections;
    using System.Collections.Generic;
    using Base;
    using UnityEngine;

    public class StageBackground : LevelMonoBehaviour
    {
        public UnityEngine.Camera cam;
        public UnityEngine.Color backgroundColor;
        /// <summary>
        /// Spacing and wrap period for back1 and back2; size2 plays the same role for the parallax
        /// pair.
        /// </summary>
        public float sizeBack;
        public float size2;
        public SpriteRenderer back1;
        public SpriteRenderer back2;
        public SpriteRenderer parallax1;
        public SpriteRenderer parallax2;
        /// <summary>
        /// When set, Awake leaves the layers where they are and FixedUpdate never scrolls them.
        /// </summary>
        public bool staticBack;
        public List<Color> backgroundColors;
        public List<Sprite> back1Sprites;
        public List<Sprite> back2Sprites;
        public List<Sprite> parallax1Sprites;
        public List<Sprite> parallax2Sprites;
        public Animator transitionAnimator;
        private float speed;
        /// <summary>
        /// Fade progress counting down from 1 to 0; any value at or below zero means no fade is
        /// running.
        /// </summary>
        private float colorTime;
        private Color startColor;

        /// <summary>
        /// Stacks each pair one period apart, the first at size and the second at twice size, so
        /// the wrap of twice the size in FixedUpdate keeps them alternating.
        /// </summary>
        private void Awake()
        {
            if (!this.staticBack)
            {
                if (this.back1 != null)
                {
                    this.back1.gameObject.SetPosY(this.sizeBack, false);
                }
                if (this.back2 != null)
                {
                    this.back2.gameObject.SetPosY(this.sizeBack * 2f, false);
                }
                if (this.parallax1 != null)
                {
                    this.parallax1.gameObject.SetPosY(this.size2, false);
                }
                if (this.parallax2 != null)
                {
                    this.parallax2.gameObject.SetPosY(this.size2 * 2f, false);
                }
            }
        }

        public void SetSpeed(float s)
        {
            this.speed = s;
        }

        private void FixedUpdate()
        {
            if (!this.paused)
            {
                // Time.deltaTime inside FixedUpdate equals the fixed step, so at speedFactor 1 the
                // fade lasts about half a second.
                if (this.colorTime > 0f)
                {
                    this.colorTime -= Time.deltaTime * this.speedFactor * 2f;
                    if (this.colorTime <= 0f)
                    {
                        // Snaps exactly to the target so the fade never stops at a lerp value just
                        // short of it.
                        this.cam.backgroundColor = this.backgroundColor;
                    }
                    else
                    {
                        // The lerp factor grows from 0 to 1 as colorTime drops, e.g. colorTime
                        // 0.25 gives a colour 75% of the way to the target.
                        this.cam.backgroundColor = Color.Lerp(this.startColor, this.backgroundColor, 1f - this.colorTime);
                    }
                }
                // Scrolling is skipped entirely when no assigned layer is active, but once any one
                // is active every assigned layer is moved.
                if (!this.staticBack && ((this.back1 != null && this.back1.gameObject.activeSelf) || (this.back2 != null && this.back2.gameObject.activeSelf) || (this.parallax1 != null && this.parallax1.gameObject.activeSelf) || (this.parallax2 != null && this.parallax2.gameObject.activeSelf)))
                {
                    // Step rounded to hundredths, e.g. speed 3, fixed step 0.02 and speedFactor 1
                    // give -0.06, so the parallax pair steps -0.09 and the back pair -0.03.
                    float num = Mathf.Round((-this.speed * Time.fixedDeltaTime * this.speedFactor) * 100f) / 100f;
                    float num2 = num * 1.5f;
                    float num3 = num / 2f;
                    if (this.back1 != null)
                    {
                        this.back1.gameObject.SetPosY(num3, true);
                        // On falling below zero the layer jumps up by twice its size and keeps the
                        // overshoot, e.g. sizeBack 10 and Y -0.03 become 19.97, so the pair stays
                        // one period apart.
                        if (this.back1.gameObject.GetPosY() < 0f)
                        {
                            this.back1.gameObject.SetPosY((this.sizeBack * 2f) + this.back1.gameObject.GetPosY(), false);
                        }
                    }
                    if (this.back2 != null)
                    {
                        this.back2.gameObject.SetPosY(num3, true);
                        if (this.back2.gameObject.GetPosY() < 0f)
                        {
                            this.back2.gameObject.SetPosY((this.sizeBack * 2f) + this.back2.gameObject.GetPosY(), false);
                        }
                    }
                    if (this.parallax1 != null)
                    {
                        this.parallax1.gameObject.SetPosY(num2, true);
                        if (this.parallax1.gameObject.GetPosY() < 0f)
                        {
                            this.parallax1.gameObject.SetPosY((this.size2 * 2f) + this.parallax1.gameObject.GetPosY(), false);
                        }
                    }
                    if (this.parallax2 != null)
                    {
                        this.parallax2.gameObject.SetPosY(num2, true);
                        if (this.parallax2.gameObject.GetPosY() < 0f)
                        {
                            this.parallax2.gameObject.SetPosY((this.size2 * 2f) + this.parallax2.gameObject.GetPosY(), false);
                        }
                    }
                }
            }
        }

        public void TransitionBackgroundIn()
        {
            // Cancels any pending RemoveMaskInteraction from an earlier transition, which could
            // otherwise hide these layers or reset the animator partway through this one.
            this.StopAllCoroutines();
            // Restarts the colour fade from whatever the camera currently shows.
            this.colorTime = 1f;
            this.startColor = this.cam.backgroundColor;
            // Clamping reuses the last entry for levels beyond the list, e.g. match_level 5 with
            // three colours gives index 2, and a negative level gives 0; each list needs at least
            // one entry.
            int index = Mathf.Clamp(this.matchData.match_level, 0, this.backgroundColors.Count - 1);
            this.backgroundColor = this.backgroundColors[index];
            // With an animator the layers are drawn only inside the mask while it plays; without
            // one they show in full at once.
            SpriteMaskInteraction maskInteraction = (this.transitionAnimator != null) ? SpriteMaskInteraction.VisibleInsideMask : SpriteMaskInteraction.None;
            if (this.back1 != null)
            {
                Sprite spr = null;
                int num3 = Mathf.Clamp(this.matchData.match_level, 0, this.back1Sprites.Count - 1);
                spr = this.back1Sprites[num3];
                this.back1.sprite = spr;
                this.back1.gameObject.TransitionIn();
                this.back1.maskInteraction = maskInteraction;
            }
            if (this.back2 != null)
            {
                Sprite sprite2 = null;
                int num4 = Mathf.Clamp(this.matchData.match_level, 0, this.back2Sprites.Count - 1);
                sprite2 = this.back2Sprites[num4];
                this.back2.sprite = sprite2;
                this.back2.gameObject.TransitionIn();
                this.back2.maskInteraction = maskInteraction;
            }
            if (this.parallax1 != null)
            {
                Sprite sprite3 = null;
                int num5 = Mathf.Clamp(this.matchData.match_level, 0, this.parallax1Sprites.Count - 1);
                sprite3 = this.parallax1Sprites[num5];
                this.parallax1.sprite = sprite3;
                this.parallax1.gameObject.TransitionIn();
                this.parallax1.maskInteraction = maskInteraction;
            }
            if (this.parallax2 != null)
            {
                Sprite sprite4 = null;
                int num6 = Mathf.Clamp(this.matchData.match_level, 0, this.parallax2Sprites.Count - 1);
                sprite4 = this.parallax2Sprites[num6];
                this.parallax2.sprite = sprite4;
                this.parallax2.gameObject.TransitionIn();
                this.parallax2.maskInteraction = maskInteraction;
            }
            // AnimState 1 starts the in animation; the coroutine's false argument keeps the layers
            // visible and leaves AnimState at 2 afterwards.
            if (this.transitionAnimator != null)
            {
                this.transitionAnimator.gameObject.SetActive(true);
                this.transitionAnimator.SetInteger("AnimState", 1);
                this.StartCoroutine("RemoveMaskInteraction", false);
            }
        }

        public void TransitionBackgroundOut()
        {
            this.StopAllCoroutines();
            SpriteMaskInteraction maskInteraction = (this.transitionAnimator != null) ? SpriteMaskInteraction.VisibleInsideMask : SpriteMaskInteraction.None;
            if (this.back1 != null)
            {
                // Without an animator the layers go out right away; with one they stay until the
                // coroutine deactivates them after the animation.
                if (this.transitionAnimator == null)
                {
                    this.back1.gameObject.TransitionOut();
                }
                this.back1.maskInteraction = maskInteraction;
            }
            if (this.back2 != null)
            {
                if (this.transitionAnimator == null)
                {
                    this.back2.gameObject.TransitionOut();
                }
                this.back2.maskInteraction = maskInteraction;
            }
            if (this.parallax1 != null)
            {
                if (this.transitionAnimator == null)
                {
                    this.parallax1.gameObject.TransitionOut();
                }
                this.parallax1.maskInteraction = maskInteraction;
            }
            if (this.parallax2 != null)
            {
                if (this.transitionAnimator == null)
                {
                    this.parallax2.gameObject.TransitionOut();
                }
                this.parallax2.maskInteraction = maskInteraction;
            }
            if (this.transitionAnimator != null)
            {
                this.transitionAnimator.gameObject.SetActive(true);
                this.transitionAnimator.SetInteger("AnimState", 3);
                // True makes the coroutine deactivate every layer and return AnimState to 0.
                this.StartCoroutine("RemoveMaskInteraction", true);
            }
        }

        /// <summary>
        /// Waits a fixed 2.5 seconds, then clears the mask on each assigned layer and finally
        /// resets and deactivates the animator; only the transition methods start it, and only when
        /// transitionAnimator is assigned.
        /// </summary>
        private IEnumerator RemoveMaskInteraction(bool hide)
        {
            // The delay is not scaled by speedFactor and does not watch paused, so it runs on game
            // time alone.
            yield return new WaitForSeconds(2.5f);
            if (this.back1 != null)
            {
                this.back1.maskInteraction = SpriteMaskInteraction.None;
                if (hide)
                {
                    this.back1.gameObject.SetActive(false);
                }
            }
            if (this.back2 != null)
            {
                this.back2.maskInteraction = SpriteMaskInteraction.None;
                if (hide)
                {
                    this.back2.gameObject.SetActive(false);
                }
            }
            if (this.parallax1 != null)
            {
                this.parallax1.maskInteraction = SpriteMaskInteraction.None;
                if (hide)
                {
                    this.parallax1.gameObject.SetActive(false);
                }
            }
            if (this.parallax2 != null)
            {
                this.parallax2.maskInteraction = SpriteMaskInteraction.None;
                if (hide)
                {
                    this.parallax2.gameObject.SetActive(false);
                }
            }
            if (hide)
            {
                this.transitionAnimator.SetInteger("AnimState", 0);
            }
            else
            {
                this.transitionAnimator.SetInteger("AnimState", 2);
            }
            // Deactivated only after AnimState is set, so the value is already in place when the
            // animator is next activated.
            this.transitionAnimator.gameObject.SetActive(false);
        }
    }
}
