// Stands in for the obfuscator's module initializer that FreeVideoToApp's Main calls from its
// static constructor: there is nothing to set up, so it does nothing.
public static class ObfuscatorRuntime
{
    public static void Initialize()
    {
    }
}
