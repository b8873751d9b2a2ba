// Stand-in for the shutdown that FreeVideoToApp asks for when a conversion ends: the request is
// recorded, the computer is never shut down.
namespace AlnoZa.AppFxApi
{
    public static partial class Functions
    {
        public static void Shutdown(bool force, bool powerOff)
        {
            Requests.Add("Shutdown " + force + " " + powerOff);
        }
    }
}
