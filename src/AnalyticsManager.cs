/*
 * Declares an empty manager class in the Game namespace, with no state or behavior.
 */
using UnityEngine;

namespace Game
{
    public class AnalyticsManager
    {
    }
}
