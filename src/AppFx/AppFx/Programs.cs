/*
 * Adds the audio converter's registry key and program ID to the suite.
 */
namespace AlnoZa.AppFx
{
    public static partial class Programs
    {
        public const string WORK_AUDIO_CONVERTER_REGISTRY_KEY = @"Software\AlnoZa\AudioConverter";

        public enum ProgramID
        {
            ID_AUDIO_CONVERTER
        }
    }
}
