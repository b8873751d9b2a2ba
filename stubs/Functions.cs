// Stand-in for the framework's system services that this machine doesn't offer: shutting the
// computer down (the request is recorded, the computer is never shut down), the finish sound
// (recorded, played to no device) and the toolbar offer screen (an ad service: it does nothing).
using System.Collections.Generic;

namespace AlnoZa.AppFxApi
{
    public static partial class Functions
    {
        public enum FinishSound
        {
            Success,
            Stopped
        }

        public static readonly List<string> Requests = new List<string>();

        public static void Shoot(bool force, bool shutDown)
        {
            Requests.Add("Shoot " + force + " " + shutDown);
        }

        public static void PlayFinishSound(FinishSound sound)
        {
            Requests.Add("PlayFinishSound " + sound);
        }

        public static void LaunchToolbarOffer()
        {
        }
    }
}
