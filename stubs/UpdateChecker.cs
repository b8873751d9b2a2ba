// Stands in for the update check of FreeVideoToApp's options: there is no update service, so
// it does nothing.
namespace AlnoZa.Utils
{
    public static class UpdateChecker
    {
        public static void CheckForUpdates()
        {
        }
    }
}
