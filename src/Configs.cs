/*
 * Defines the plain data groups nested inside the ConfigLevel asset. They cover each ship's
 * sprites, colour and starting stats, upgrade prices and limits, rune icons and descriptions, and
 * play-style icons, descriptions and unlock levels. Every class is marked Serializable, so Unity
 * saves and edits them as inline fields of the asset rather than as separate assets.
 */
using UnityEngine;
using Base;

namespace Game
{
    /// <summary>
    /// Without Serializable, Unity would neither save nor show these fields inside ConfigLevel's
    /// shipConfigs list.
    /// </summary>
    [System.Serializable]
    public class ShipsConfig
    {
        public Sprite icon;
        public Color backColor;
        /// <summary>
        /// Three sprites, one per damage state, are available for each ship.
        /// </summary>
        public Sprite healthySprite;
        public Sprite damagedSprite;
        public Sprite veryDamagedSprite;
        /// <summary>
        /// An integer threshold, alongside the style configs' own *_expLevelNeeded fields.
        /// </summary>
        public int expLevelNeeded;
        public int startHealth;
        public int startShield;
        public int startAmmo;
    }

    [System.Serializable]
    public class UpgradeConfig
    {
        [Header("Coins")]
        public int coins_perSubLevel;
        public int coins_lostCoinsOtherStages;

        [Header("Max Health")]
        public int maxHealth_limit;
        public int maxHealth_price;

        public int heal_price;

        [Header("Max Ammo")]
        public float maxAmmo_percent;
        public int maxAmmo_limit;
        public int maxAmmo_price;

        [Header("Max Shield")]
        public float maxShield_percent;
        public int maxShield_limit;
        public int maxShield_price;
    }

    [System.Serializable]
    public class RuneConfig
    {
        [Header("DoubleReflect")]
        public Sprite doubleReflect_icon;
        /// <summary>
        /// TextTranslation comes from the Base namespace, so descriptions are stored as that type
        /// rather than as plain strings.
        /// </summary>
        public TextTranslation doubleReflect_description;

        [Header("DoubleHit")]
        public Sprite doubleHit_icon;
        public TextTranslation doubleHit_description;

        [Header("DoubleDamageWall")]
        public Sprite doubleDamageWall_icon;
        public TextTranslation doubleDamageWall_description;

        [Header("EnemiesExplode")]
        public Sprite enemiesExplode_icon;
        public TextTranslation enemiesExplode_description;

        [Header("Half Charge Time")]
        public Sprite halfChargeTime_icon;
        public TextTranslation halfChargeTime_description;

        [Header("Heal 2 Health")]
        public Sprite heal_icon;
        public TextTranslation heal_description;

        [Header("Max Health")]
        public Sprite maxHealth_icon;
        public TextTranslation maxHealth_description;

        [Header("Spawn Bullets")]
        public Sprite spawnBullets_icon;
        public TextTranslation spawnBullets_description;

        [Header("Extra Shield")]
        public Sprite extraShield_icon;
        public TextTranslation extraShield_description;
    }

    [System.Serializable]
    public class StyleConfig
    {
        [Header("Tutorial")]
        public Sprite tutorial_icon;
        public TextTranslation tutorial_description;

        [Header("Standard")]
        public Sprite standard_icon;
        public TextTranslation standard_description;

        [Header("Laser")]
        public Sprite laser_icon;
        public TextTranslation laser_description;
        /// <summary>
        /// Unlike the other styles, laser stores an ammo value as a float next to its unlock level.
        /// </summary>
        public float laser_AmmoNeeded;
        public int laser_expLevelNeeded;

        [Header("OneDimension")]
        public Sprite oneDimension_icon;
        public TextTranslation oneDimension_description;
        public float oneDimension_extraMainPatterns;
        public int oneDimension_expLevelNeeded;

        [Header("Patient")]
        public Sprite patient_icon;
        public TextTranslation patient_description;
        public int patient_expLevelNeeded;

        [Header("Infinite")]
        public Sprite infinite_icon;
        public TextTranslation infinite_description;
        public int infinite_expLevelNeeded;
    }
}
