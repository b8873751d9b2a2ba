namespace FreeAudioConverter
{
    public partial class PresetEditor
    {
        /// <summary>
        /// The labels and preset-file pieces are hidden strings; they come from the string table.
        /// </summary>
        static PresetEditor()
        {
            ProfileText1 = ProfileText2 = ProfileText3 = ProfileText4 = Message.GetString(0);
            ProfileText5 = ProfileText6 = ProfileText7 = ProfileText8 = Message.GetString(0);
            ProfileText9 = ProfileText10 = ProfileText11 = ProfileText12 = Message.GetString(0);
            ProfileText13 = ProfileText14 = ProfileText15 = ProfileText16 = Message.GetString(0);
        }
    }
}
