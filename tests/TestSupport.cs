using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Shared helpers: private members of the forms, and media files made with ffmpeg.
    /// </summary>
    public static class TestSupport
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(Any | BindingFlags.DeclaredOnly))
                    if (method.Name == name && method.GetParameters().Length == args.Length)
                        return method.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>
        /// Runs act on the next modal window that opens (a dialog shown by the code under test).
        /// </summary>
        public static void WhenDialogOpens(Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        public static void Click(Control dialog, string buttonText)
        {
            Button button = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
            if (button != null)
                button.PerformClick();
            else
                Click(dialog.Controls.OfType<Panel>().First(p => p.Controls.OfType<Button>().Any(b => b.Text == buttonText)), buttonText);
        }

        /// <summary>
        /// Answers the next file dialog with the names typed in its name box ("a" "b" for several).
        /// </summary>
        public static void AnswerFileDialog(string names)
        {
            WhenDialogOpens(dialog =>
            {
                Label label = dialog.Controls.OfType<Label>().First(l => l.Text == "File name:");
                dialog.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = names;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            });
        }

        public static void AnswerFolderDialog(string folder)
        {
            WhenDialogOpens(dialog =>
            {
                Control tree = dialog.Controls.Cast<Control>().First(c => c.GetType().Name == "FolderBrowserTreeView");
                FolderBrowserDialog owner = (FolderBrowserDialog)tree.GetType().GetField("parentDialog", Any).GetValue(tree);
                owner.SelectedPath = folder;
                Click(dialog, "OK");
            });
        }

        /// <summary>
        /// A short tone made by ffmpeg, with a title and artist where the format takes tags.
        /// </summary>
        public static string Tone(string folder, string name, int seconds, string title = "Song")
        {
            return Ffmpeg(Path.Combine(folder, name), "-f lavfi -i sine=d=" + seconds + " -metadata title=" + title + " -metadata artist=Band");
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "conv-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs ffmpeg with the arguments and returns the file it made.
        /// </summary>
        public static string Ffmpeg(string output, string arguments)
        {
            Run("ffmpeg", "-y -v error " + arguments + " \"" + output + "\"");
            return output;
        }

        /// <summary>
        /// What ffprobe tells of the entries of file, one "name=value" a line.
        /// </summary>
        public static string Probe(string file, string entries)
        {
            return Run("ffprobe", "-v error -show_entries " + entries + " -of default=noprint_wrappers=1 \"" + file + "\"");
        }

        public static string Run(string tool, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(tool, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
