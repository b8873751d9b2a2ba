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
            string output, errors;
            double duration;
            Run("ffprobe", "-v error -show_entries format=duration -of default=noprint_wrappers=1:nokey=1 " + Quote(file), null, null, null, out output, out errors);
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
            string output, errors;
            int exitCode = Run("ffmpeg", args.ToString(), null, delegate (Process process) { running = process; }, delegate (string line)
            {
                double percent;
                if (onProgress != null && TryReadPercent(line, duration, out percent))
                    onProgress(percent);
            }, out output, out errors);
            running = null;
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
            Kill(running);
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
        /// Reads the percent done from a line of ffmpeg's -progress output, for a file of duration
        /// seconds; false for other lines.
        /// </summary>
        internal static bool TryReadPercent(string line, double duration, out double percent)
        {
            double microseconds;
            percent = 0;
            if (!line.StartsWith("out_time_us=") || duration <= 0
                || !double.TryParse(line.Substring(12), NumberStyles.Float, CultureInfo.InvariantCulture, out microseconds))
                return false;
            percent = Math.Min(100, microseconds / 10000 / duration);
            return true;
        }

        /// <summary>
        /// Ends process if it is still running.
        /// </summary>
        internal static void Kill(Process process)
        {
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
        /// Runs a tool (in workingDirectory where one is given), handing the started process to
        /// started and each line of its output to onLine; gives back the exit code, the output and
        /// the error output.
        /// </summary>
        internal static int Run(string tool, string arguments, string workingDirectory, Action<Process> started, Action<string> onLine, out string output, out string errors)
        {
            ProcessStartInfo info = new ProcessStartInfo(tool, arguments);
            if (workingDirectory != null)
                info.WorkingDirectory = workingDirectory;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.CreateNoWindow = true;
            StringBuilder errorText = new StringBuilder();
            using (Process process = new Process())
            {
                process.StartInfo = info;
                process.ErrorDataReceived += delegate (object sender, DataReceivedEventArgs e) { if (e.Data != null) lock (errorText) errorText.AppendLine(e.Data); };
                process.Start();
                if (started != null)
                    started(process);
                process.BeginErrorReadLine();
                StringBuilder outputText = new StringBuilder();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    outputText.AppendLine(line);
                    if (onLine != null)
                        onLine(line);
                }
                process.WaitForExit();
                output = outputText.ToString();
                lock (errorText)
                    errors = errorText.ToString();
                return process.ExitCode;
            }
        }
    }
}
