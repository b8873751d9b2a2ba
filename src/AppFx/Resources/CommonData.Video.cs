/*
 * Holds English message texts for conversion results and errors as public static fields, which can
 * be reassigned at run time. The texts with {0} are composite format strings that take one
 * argument, such as the percentage in ConversionProgress.
 */
namespace AlnoZa.Resources
{
    public static partial class CommonData
    {
        public static string FilesNotOpened = "These files could not be opened";
        public static string FailedToLoadPresets = "The presets could not be loaded.";
        public static string FileIsFailed = "Failed: {0}";
        public static string ConversionCompleteSuccessful = "Conversion completed successfully.";
        public static string SomeFilesWereNotProcessed = "Some files were not converted.";
        public static string ConversionFailed = "Conversion failed.";
        public static string ConversionProgress = "Converting: {0}%";
    }
}
