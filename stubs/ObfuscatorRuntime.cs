// Stands in for the obfuscator's module initializer that FreeVideoToApp's Main calls from its
// static constructor: there is nothing to set up, so it does nothing.
public static class yOanlfemwKvgQ0CFQM
{
    public static void YjsPnK6z0UUlC()
    {
    }
}
