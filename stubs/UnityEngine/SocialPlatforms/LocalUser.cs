// Stand-in for the engine: the local player of the local sign-in stand-in.

using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Sign-in always succeeds and prints `[social] signed in`.
    /// </summary>
    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated)
            {
                authenticated = true;
                Player.Out.WriteLine("[social] signed in");
            }
            callback(true);
        }
    }
}
