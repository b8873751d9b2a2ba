// Stand-in for the media engine that the audio converter was written on, which is not available
// here. It hands the real work on to Debian's ffprobe (the length of a file) and ffmpeg (the
// conversion), run as processes.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace AlnoZa.VideoFileToIPOD
{
    public class CVideoConverterClass
    {
        private Process running;
        private bool stopped;

        /// <summary>
        /// Length in seconds of the file last opened; 0 when it isn't a media file.
        /// </summary>
        public double Duration { get; private set; }

        public void Open(string file)
        {
            string output;
            double duration;
            Run("ffprobe", "-v error -show_entries format=duration -of default=noprint_wrappers=1:nokey=1 " + Quote(file), null, out output);
            Duration = double.TryParse(output.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out duration) ? duration : 0;
        }

        public void Close()
        {
            Duration = 0;
        }

        /// <summary>
        /// Converts inputFile to outputFile, in the format its extension names, with the preset's
        /// bitrate (bits/s), sample rate (Hz) and channels (0 keeps the source's). onProgress gets
        /// the percent done. Returns null on success, else ffmpeg's error text.
        /// </summary>
        public string Convert(string inputFile, string outputFile, Preset preset, Action<double> onProgress)
        {
            Open(inputFile);
            double duration = Duration;
            string extension = Path.GetExtension(outputFile).ToLowerInvariant();
            StringBuilder args = new StringBuilder("-y -v error -nostats -progress pipe:1 -i " + Quote(inputFile) + " -vn");
            if (preset.AudioSampleRate > 0)
                args.Append(" -ar " + preset.AudioSampleRate);
            if (preset.AudioChannels > 0)
                args.Append(" -ac " + preset.AudioChannels);
            if (extension == ".wav")
                args.Append(" -c:a " + WavCodec(preset));
            else if (extension == ".flac")
                args.Append(" -c:a flac");
            else if (preset.AudioBitrate > 0)
                args.Append(" -b:a " + preset.AudioBitrate);
            if (extension == ".m4r" || extension == ".m4a")
                args.Append(" -c:a aac -f ipod");
            args.Append(" " + Quote(outputFile));
            stopped = false;
            string errors;
            int exitCode = Run("ffmpeg", args.ToString(), delegate (string line)
            {
                double microseconds;
                if (line.StartsWith("out_time_us=") && duration > 0 && onProgress != null
                    && double.TryParse(line.Substring(12), NumberStyles.Float, CultureInfo.InvariantCulture, out microseconds))
                    onProgress(Math.Min(100, microseconds / 10000 / duration));
            }, out errors);
            if (stopped)
                return "Stopped";
            return exitCode == 0 ? null : (errors.Trim().Length != 0 ? errors.Trim() : "ffmpeg exit code " + exitCode);
        }

        /// <summary>
        /// Ends the running conversion.
        /// </summary>
        public void Stop()
        {
            stopped = true;
            Process process = running;
            try
            {
                if (process != null && !process.HasExited)
                    process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// PCM bits per sample from the preset's bitrate: bitrate / (sample rate × channels).
        /// </summary>
        private static string WavCodec(Preset preset)
        {
            int rate = preset.AudioSampleRate > 0 ? preset.AudioSampleRate : 44100;
            int channels = preset.AudioChannels > 0 ? preset.AudioChannels : 2;
            int bits = preset.AudioBitrate <= 0 ? 16 : (int)Math.Round(preset.AudioBitrate / (double)(rate * channels));
            if (bits <= 8)
                return "pcm_u8";
            if (bits <= 16)
                return "pcm_s16le";
            return bits <= 24 ? "pcm_s24le" : "pcm_s32le";
        }

        internal static string Quote(string path)
        {
            return "\"" + path.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Runs a tool, handing each line of its output to onLine; gives back the exit code and
        /// the output (or, with onLine, the error output).
        /// </summary>
        internal int Run(string tool, string arguments, Action<string> onLine, out string text)
        {
            ProcessStartInfo info = new ProcessStartInfo(tool, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.CreateNoWindow = true;
            StringBuilder errors = new StringBuilder();
            using (Process process = new Process())
            {
                process.StartInfo = info;
                process.ErrorDataReceived += delegate (object sender, DataReceivedEventArgs e) { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
                process.Start();
                running = process;
                process.BeginErrorReadLine();
                StringBuilder output = new StringBuilder();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    output.AppendLine(line);
                    if (onLine != null)
                        onLine(line);
                }
                process.WaitForExit();
                running = null;
                lock (errors)
                    text = onLine == null ? output.ToString() : errors.ToString();
                return process.ExitCode;
            }
        }
    }
}
