/*
 * Adds general status and error texts to the same static class, as plain reassignable static
 * fields.
 */
namespace AlnoZa.Resources
{
    public static partial class CommonData
    {
        public static string NoPresets = "No presets were found.";
        public static string Error = "Error";
        public static string Processing = "Processing";
        public static string ConversionError = "Conversion error";
        public static string ProcessStopped = "Process stopped";
    }
}
