/*
 * Represents one hittable part of an enemy with its own health. It picks one of three sprites from
 * health relative to maxHealth and plays particles, plus a sound on the main stage, when hit or
 * destroyed. EnemyBase sets both health values and calls these methods from SetPiecesHealth and
 * TakeDamage.
 */
using Base;
using UnityEngine;

namespace Game
{
    public class EnemyPiece : LevelMonoBehaviour
    {
        public EnemyBase parentEnemy;

        [Header("Sprites")]
        public SpriteRenderer spriteRenderer;
        public Sprite healthySprite;
        public Sprite damagedSprite;
        public Sprite veryDamagedSprite;

        [HideInInspector] public int health; //health is set on enemy
        [HideInInspector] public int maxHealth;

        //Update sprite depending on health
        public void UpdateSprite()
        {
            // With maxHealth 4: health 4 is healthy, 3 is damaged (3 > 2), and 2 or less is very
            // damaged. With maxHealth 1, health 0 is very damaged.
            if (health >= maxHealth)
            {
                spriteRenderer.sprite = healthySprite;
            }
            else if (health > maxHealth / 2f)
            {
                spriteRenderer.sprite = damagedSprite;
            }
            else
            {
                spriteRenderer.sprite = veryDamagedSprite;
            }
        }

        //Show particles
        public void ShowDestroyEffect()
        {
            // The particle set depends on the parent enemy's type and is tinted with its two
            // colours.
            if (parentEnemy.type == EnemyType.MAIN_RUNE)
            {
                particlesLogic.ShowParticles(particlesLogic.runeDestroy, GetPosXY(), parentEnemy.color1, parentEnemy.color2);
            }
            else if (parentEnemy.type == EnemyType.MAIN_BOSS)
            {
                particlesLogic.ShowParticles(particlesLogic.bossDestroy, GetPosXY(), parentEnemy.color1, parentEnemy.color2);
            }
            else
            {
                particlesLogic.ShowParticles(particlesLogic.destroy, GetPosXY(), parentEnemy.color1, parentEnemy.color2);
            }

            // Other stage types get particles without sound.
            if (parentEnemy.parentStage.stageType == StageType.MAIN)
            {
                SoundManager.instance.PlaySound(audioLogic.enemyDestroy);
            }
        }
        public void ShowHitEffect()
        {
            particlesLogic.ShowParticles(particlesLogic.hit, GetPosXY(), parentEnemy.color1, parentEnemy.color2);

            if (parentEnemy.parentStage.stageType == StageType.MAIN)
            {
                SoundManager.instance.PlaySound(audioLogic.enemyHit);
            }
        }
    }
}
