// Stands in for the media engine of FreeVideoToApp: files are read with Debian's ffprobe and
// converted with ffmpeg, both run as processes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverterApi;
using AlnoZa.SimpleLogger;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.AVConverter
{
    public class AVConverter : IAVConverter
    {
        private readonly Log log;
        private string tempPath = Path.GetTempPath();
        private Dictionary<string, string> probe;
        private BackgroundWorker worker;
        private Process process;
        private BasicErrorInfo[] errorInfos = new BasicErrorInfo[0];

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event RunWorkerCompletedEventHandler Complete;
        public event EventHandler<ItemProcessedEventArgs> ItemProcessed;
        public event EventHandler<EventArgs<int>> ProceedToNextItem;

        public AVConverter(Log log)
        {
            this.log = log;
        }

        /// <summary>
        /// ffmpeg needs no licence key; without one the engine works all the same.
        /// </summary>
        public void Init(string key, bool hardwareAcceleration)
        {
            log.Trace("AVConverter: ffmpeg engine, key given: " + (key != null));
        }

        /// <summary>
        /// The folder ffmpeg works in while converting.
        /// </summary>
        public void SetTempPath(string path)
        {
            tempPath = path;
        }

        /// <summary>
        /// The progress window is shown; the events may go to it from now on.
        /// </summary>
        public void ClientIsReadyToReceiveNotifications(object sender, EventArgs e)
        {
            log.Trace("AVConverter: client is ready");
        }

        public void Open(string fileName)
        {
            string output;
            try
            {
                output = Run("ffprobe", "-v error -show_entries format=duration:stream=index,codec_type,r_frame_rate:stream_tags=language,title -of flat \"" + fileName + "\"");
            }
            catch (IOException e)
            {
                throw new FileAdditionException(e.Message, FileAdditionException.ErrorTypeEnum.CannotOpen);
            }
            probe = new Dictionary<string, string>();
            foreach (string line in output.Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    probe[line.Substring(0, equals)] = line.Substring(equals + 1).Trim().Trim('"');
            }
        }

        public void Close()
        {
            probe = null;
        }

        public double Duration
        {
            get { return double.Parse(probe["format.duration"], CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The frame rate of the first video track.
        /// </summary>
        public double OriginalFrameRate
        {
            get
            {
                string[] rate = probe["streams.stream." + FirstVideoTrackIndex + ".r_frame_rate"].Split('/');
                return double.Parse(rate[0], CultureInfo.InvariantCulture) / double.Parse(rate[1], CultureInfo.InvariantCulture);
            }
        }

        public int FirstVideoTrackIndex
        {
            get
            {
                for (int i = 0; probe.ContainsKey("streams.stream." + i + ".index"); i++)
                    if (probe["streams.stream." + i + ".codec_type"] == "video")
                        return i;
                return -1;
            }
        }

        public object GetAudioTracks()
        {
            TrackSet tracks = new TrackSet();
            for (int i = 0; probe.ContainsKey("streams.stream." + i + ".index"); i++)
            {
                if (probe["streams.stream." + i + ".codec_type"] != "audio")
                    continue;
                string name = "Track " + (tracks.Tracks.Count + 1);
                string language;
                if (probe.TryGetValue("streams.stream." + i + ".tags.language", out language))
                    name += " (" + language + ")";
                tracks.Tracks.Add(new TrackSet.BasicTrackInfo(name, tracks.Tracks.Count));
            }
            return tracks;
        }

        /// <summary>
        /// The names of the formats that ffmpeg can write.
        /// </summary>
        public object GetCapability()
        {
            List<string> formats = new List<string>();
            foreach (string line in Run("ffmpeg", "-hide_banner -muxers").Split('\n'))
                if (line.StartsWith("  E ") || line.StartsWith(" DE "))
                    formats.Add(line.Substring(4).Trim().Split(' ')[0]);
            return formats;
        }

        public IList<BasicErrorInfo> ErrorInfos
        {
            get { return errorInfos; }
        }

        /// <summary>
        /// Converts the items one after another in the background. There is no iTunes here, so no
        /// playlist is made.
        /// </summary>
        public void Convert(IList<ConversionItem> items, Preset preset, bool createITunesPlaylist)
        {
            errorInfos = new BasicErrorInfo[items.Count];
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += delegate(object sender, DoWorkEventArgs e) { ConvertAll(items, preset, e); };
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e) { if (Complete != null) Complete(this, e); };
            worker.RunWorkerAsync();
        }

        public void Stop()
        {
            worker.CancelAsync();
            CVideoConverterClass.Kill(process);
        }

        private void ConvertAll(IList<ConversionItem> items, Preset preset, DoWorkEventArgs e)
        {
            for (int i = 0; i < items.Count && !worker.CancellationPending; i++)
            {
                if (ProceedToNextItem != null)
                    ProceedToNextItem(this, new EventArgs<int>(i));
                try
                {
                    ConvertItem(items[i], preset, i, items.Count);
                }
                catch (Exception ex)
                {
                    log.Error("AVConverter: " + items[i].FileName + ": " + ex.Message);
                    errorInfos[i] = new BasicErrorInfo(ex as MediaConverterException ?? new MediaConverterException((int)DVSConverterError.CONVERSION_FAILED, ex.Message));
                }
                if (ItemProcessed != null)
                    ItemProcessed(items[i], new ItemProcessedEventArgs(i, errorInfos[i]));
            }
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// Converts the item with ffmpeg. Paths go to ffmpeg with '/' for '\\'; the output's folder is
        /// made first, and a failed output is removed. A preset that would take no track of the file is
        /// an invalid preset.
        /// </summary>
        private void ConvertItem(ConversionItem item, Preset preset, int index, int count)
        {
            if (item.TrackSet.Tracks.Count == 0 && (item.Info.SelectedVideoTrackId < 0 || preset.VideoWidth <= 0))
                throw new MediaConverterException((int)DVSConverterError.INVALID_PRESET, "no track of the file suits the preset");
            string output = item.OutFileName.Replace('\\', '/');
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            string arguments = "-y -nostdin -v error -progress pipe:1 -i \"" + item.FileName.Replace('\\', '/') + "\"";
            if (item.Info.SelectedVideoTrackId >= 0 && preset.VideoWidth > 0)
                arguments += " -map 0:" + item.Info.SelectedVideoTrackId + " -s " + preset.VideoWidth + "x" + preset.VideoHeight;
            else
                arguments += " -vn";
            if (item.TrackSet.Tracks.Count > 0 && item.Info.SelectedAudioTrackIds.Count > 0)
                arguments += " -map 0:a:" + item.Info.SelectedAudioTrackIds[0];
            arguments += " \"" + output + "\"";
            string printed, errors;
            int exitCode = CVideoConverterClass.Run("ffmpeg", arguments, tempPath, delegate(Process started) { process = started; }, delegate(string line)
            {
                double percent;
                if (!CVideoConverterClass.TryReadPercent(line, item.Info.Duration, out percent) || ProgressChanged == null)
                    return;
                ProgressChanged(this, new ProgressChangedEventArgs((int)percent, new ProgressState(false, percent)));
                ProgressChanged(this, new ProgressChangedEventArgs((int)percent, new ProgressState(true, (index * 100 + percent) / count)));
            }, out printed, out errors);
            process = null;
            if (exitCode != 0)
            {
                File.Delete(output);
                throw new IOException(errors.Trim());
            }
        }

        /// <summary>
        /// Runs the program to its end and gives what it printed; a failure throws with its errors.
        /// </summary>
        private static string Run(string program, string arguments)
        {
            string output, errors;
            if (CVideoConverterClass.Run(program, arguments, null, null, null, out output, out errors) != 0)
                throw new IOException(program + ": " + errors.Trim());
            return output;
        }
    }
}
