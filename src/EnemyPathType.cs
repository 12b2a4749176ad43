/*
 * Three enemy path kinds; NORMAL, first, is the zero default value.
 */
namespace Game
{
    public enum EnemyPathType
    {
        NORMAL,
        LOOP_MEDIUM,
        LOOP_LARGE
    }
}
