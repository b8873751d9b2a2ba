// Stand-in for the Bass.Net audio library's registration call (Un4seen.Bass.BassNet), which is
// not available here: it records the e-mail and key it is given and does nothing else.
namespace Un4seen.Bass
{
    public static class BassNet
    {
        public static string RegisteredEmail { get; private set; }
        public static string RegisteredKey { get; private set; }

        public static void Registration(string email, string registrationKey)
        {
            RegisteredEmail = email;
            RegisteredKey = registrationKey;
        }
    }
}
