/*
 * Twelve MainBullet kinds, with ENEMY_BULLET first as the zero default value.
 */
namespace Game
{
    public enum MainBulletType
    {
        ENEMY_BULLET,
        ENEMY_BULLET_SMALL,
        FRIENDLY_BULLET,
        FRIENDLY_BULLET_SMALL,
        CHARGER,
        TELEPORTER,
        SHIP1,
        SHIP2,
        SHIP3,
        LASER1,
        LASER2,
        LASER3
    }
}
