/*
 * Game-side input manager; any behavior comes from BaseInputManager<InputManager>.
 */
using UnityEngine;
using Base;

namespace Game
{
    public class InputManager : BaseInputManager<InputManager>
    {
    }
}
