/*
 * Holds the main window's English messages and menu captions as static strings.
 */
namespace FreeVideoToApp
{
    /// <summary>
    /// The main window's messages and captions.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The fields are public and not readonly, so any code can replace a text at run time.
        /// </summary>
        public static string ERROR_CONVERT_REASON = "the preset does not suit this file";
        /// <summary>
        /// The placeholders are filled in order: {0} with the number of errors, {1} with the output
        /// folder.
        /// </summary>
        public static string CONVERT_COMPLETED = "Conversion completed with {0} error(s). The files are in {1}";
        public static string CONVERT_COMPLETED_SUCCESS = "Conversion completed successfully.";
        public static string CONVERT_COMPLETED_PARTIAL = "Conversion completed, but some files were not converted.";
        public static string CONVERT_COMPLETED_ERR = "No file was converted.";
        /// <summary>
        /// The text ends with a space so that the path can be appended directly after it.
        /// </summary>
        public static string IDS_ERR_OUTPUT_FOLDER_PATH_INCORRECT = "The output folder path is incorrect: ";
        public static string IDS_TMR_PAINT_BUTTONS = "Updating the buttons";
        public static string MENU_PLAY = "Play";
        public static string MENU_STOP = "Stop";
        public static string MENU_OPEN = "Open";
    }
}
