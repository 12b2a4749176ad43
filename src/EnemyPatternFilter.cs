/*
 * Twenty enemy pattern filters. LEVEL_NORMAL is the zero default, and the rune and rune-fill
 * groups each number 0 to 5 before a boss entry.
 */
namespace Game
{
    public enum EnemyPatternFilter
    {
        LEVEL_NORMAL,
        SHOOT_TUTORIAL,
        SHIELD_TUTORIAL,
        CHARGE_TUTORIAL,
        RUNE_TUTORIAL,
        RUNE_NORMAL_0,
        RUNE_NORMAL_1,
        RUNE_NORMAL_2,
        RUNE_NORMAL_3,
        RUNE_NORMAL_4,
        RUNE_NORMAL_5,
        RUNE_BOSS,
        RUNE_FILL_TUTORIAL,
        RUNE_FILL_NORMAL_0,
        RUNE_FILL_NORMAL_1,
        RUNE_FILL_NORMAL_2,
        RUNE_FILL_NORMAL_3,
        RUNE_FILL_NORMAL_4,
        RUNE_FILL_NORMAL_5,
        RUNE_FILL_BOSS
    }
}
