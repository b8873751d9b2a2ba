namespace AlnoZa.VideoFileToIPOD
{
    public partial class Preset
    {
        public string Description { get; set; }
        public string Category { get; set; }

        /// <summary>
        /// The output files' extension, with its dot.
        /// </summary>
        public string Extension { get; set; }

        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
    }
}
