// Stand-in for the engine: the signed-in player of the social platform.

using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The local player: signed in or not, and the sign-in call.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
