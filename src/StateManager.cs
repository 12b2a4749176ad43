/*
 * Game-side state manager; any behavior comes from BaseStateManager<StateManager>.
 */
using UnityEngine;
using Base;

namespace Game
{
    public class StateManager : BaseStateManager<StateManager>
    {
    }
}
