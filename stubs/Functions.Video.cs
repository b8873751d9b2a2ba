// Stands in for the system functions that FreeVideoToApp calls when a conversion ends: the
// finish sound goes to no device and a shutdown is only recorded, never done.
namespace AlnoZa.Utils
{
    public static partial class Functions
    {
        public enum FinishSound
        {
            Stopped,
            Success
        }

        public static FinishSound? LastFinishSound { get; private set; }

        public static bool ShutdownRequested { get; private set; }

        public static void PlayFinishSound(FinishSound sound)
        {
            LastFinishSound = sound;
        }

        public static void Shutdown(bool force, bool powerOff)
        {
            ShutdownRequested = true;
        }
    }
}
