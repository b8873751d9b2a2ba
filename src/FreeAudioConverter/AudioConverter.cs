/*
 * Runs a conversion task on a BackgroundWorker. Convert loops over the files on the worker thread,
 * has the engine write each one to a name from MakeOutputName, saves the file's tags into the
 * output and reports progress. Each report carries either a ProcessLine, shown as text in the
 * progress window, or a percentage that moves the bar and is passed on through ProgressChanged.
 * Succeeded and ResultText are set before RunWorkerCompleted and then OnFinish fire. Stop has an
 * effect only after Start.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using AlnoZa.DialogForms;
using AlnoZa.SimpleLogger;
using AlnoZa.VideoFileToIPOD;

namespace FreeAudioConverter
{
    /// <summary>
    /// Converts the files of a task one after the other on a worker thread through the media
    /// engine, writes each file's tags into its output, and shows a line for each file in the
    /// progress window.
    /// </summary>
    public class AudioConverter
    {
        public delegate void OnFinishedHandler(EventArgs e);

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted;
        public event OnFinishedHandler OnFinish;

        private readonly Log log;
        private readonly CVideoConverterClass engine = new CVideoConverterClass();
        private BackgroundWorker worker;
        private FormProgress progress;

        public AudioConverter(Log log)
        {
            this.log = log;
        }

        /// <summary>
        /// True when the last run converted every file.
        /// </summary>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// The closing line of the last run.
        /// </summary>
        public string ResultText { get; private set; }

        public void Start(FormProgress progress, ConversionTask task)
        {
            this.progress = progress;
            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += delegate (object sender, DoWorkEventArgs e) { Convert(task, e); };
            worker.ProgressChanged += OnWorkerProgressChanged;
            worker.RunWorkerCompleted += OnWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending, which Convert checks before each file, so the
        /// engine is also told to stop the file under way.
        /// </summary>
        public void Stop()
        {
            if (worker != null && worker.IsBusy)
            {
                worker.CancelAsync();
                engine.Stop();
            }
        }

        /// <summary>
        /// The output name: the source's name with spaces replaced, the prefix, the suffix and
        /// the running number joined by the separator, and the output extension.
        /// </summary>
        private static string MakeOutputName(ConversionTask task, string sourceFile, int number)
        {
            // Example: "My Song.wav", separator "_", prefix "A", suffix "B", numbering on, number
            // 3 and ".mp3" give "My_Song", then "A_My_Song", then "A_My_Song_B", then
            // "03_A_My_Song_B.mp3".
            string name = Path.GetFileNameWithoutExtension(sourceFile);
            if (task.ReplaceSpaces)
                name = name.Replace(" ", task.Separator);
            if (task.NamePrefix.Length != 0)
                name = task.NamePrefix + task.Separator + name;
            if (task.NameSuffix.Length != 0)
                name = name + task.Separator + task.NameSuffix;
            // D2 pads the number to two digits; from 100 on it simply grows longer.
            if (task.AddNumbers)
                name = number.ToString("D2") + task.Separator + name;
            return Path.Combine(task.OutputFolder, name + task.OutputExtension);
        }

        private void Convert(ConversionTask task, DoWorkEventArgs e)
        {
            // The worker thread takes the task's UI culture, so code running on it uses the same
            // culture as the task.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(task.UICultureName);
            int failed = 0;
            int count = task.Files.Count;
            for (int i = 0; i < count && !worker.CancellationPending; i++)
            {
                string source = task.Files[i].fileName;
                string output = MakeOutputName(task, source, i + 1);
                worker.ReportProgress(0, new ProcessLine(Path.GetFileName(source) + " -> " + Path.GetFileName(output), ProgressColorKind.Current));
                // A copy of i for the callback, so the overall share uses this file's index.
                int done = i;
                string error = engine.Convert(source, output, task.Preset, delegate (double percent)
                {
                    // The bar gets the file's own percent, and the user state holds the overall
                    // share. For example, with 4 files, the second file at 50% gives (100 + 50) /
                    // 4 = 37.5.
                    worker.ReportProgress((int)percent, (done * 100 + percent) / count);
                });
                // Tags are saved only into a converted output. A tag failure is only logged and
                // does not count toward failed.
                if (error == null && task.Files[i].tags != null)
                {
                    try
                    {
                        task.Files[i].tags.Save(output);
                    }
                    catch (Exception ex)
                    {
                        log.err("Tags not written to " + output + ": " + ex.Message);
                    }
                }
                if (error != null)
                {
                    failed++;
                    log.err("Conversion of " + source + " failed: " + error);
                }
                // Replaces the "source -> output" line with either the output name or the source
                // name and its error.
                worker.ReportProgress(100, new ProcessLine(error == null ? Path.GetFileName(output) : Path.GetFileName(source) + ": " + error,
                    error == null ? ProgressColorKind.Success : ProgressColorKind.Error, true));
                worker.ReportProgress(100, (i + 1) * 100.0 / count);
            }
            // A cancel requested after the last file still marks the run as stopped.
            e.Cancel = worker.CancellationPending;
            Succeeded = failed == 0 && !e.Cancel;
            // Example: 2 failures out of 5 files give "2 of 5 file(s) were not converted".
            if (e.Cancel)
                ResultText = "Process stopped";
            else if (failed == 0)
                ResultText = "Conversion completed: " + count + " file(s) converted";
            else
                ResultText = failed + " of " + count + " file(s) were not converted";
        }

        private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Text reports return early, so they neither move the bar nor reach ProgressChanged
            // listeners.
            ProcessLine line = e.UserState as ProcessLine;
            if (line != null)
            {
                if (line.ReplacesLast)
                    progress.RemoveLastProcessString();
                progress.AddProcessString(line.Text, null, null, progress.GetColor(line.Kind));
                return;
            }
            progress.SetProgress(e.ProgressPercentage);
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in Convert arrives here, and its message replaces the result
            // text.
            if (e.Error != null)
            {
                Succeeded = false;
                ResultText = e.Error.Message;
            }
            if (RunWorkerCompleted != null)
                RunWorkerCompleted(this, e);
            if (OnFinish != null)
                OnFinish(EventArgs.Empty);
        }

        /// <summary>
        /// One line for the progress window; ReplacesLast removes the previous line before this one
        /// is added.
        /// </summary>
        private class ProcessLine
        {
            public ProcessLine(string text, ProgressColorKind kind, bool replacesLast = false)
            {
                Text = text;
                Kind = kind;
                ReplacesLast = replacesLast;
            }

            public string Text { get; private set; }
            public ProgressColorKind Kind { get; private set; }
            public bool ReplacesLast { get; private set; }
        }
    }
}
