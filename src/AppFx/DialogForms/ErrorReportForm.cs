/*
 * Builds a fixed-size error dialog in code: a read-only text box with the message, followed by the
 * log file's name when a log is given, and an OK button; ShowModal shows it over the owner and
 * returns the result.
 */
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.Resources;
using AlnoZa.SimpleLogger;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// Tells the user of an error that stopped the program, and where its log is.
    /// </summary>
    public class ErrorReportForm : Form
    {
        public ErrorReportForm(Log log, string message)
        {
            Text = CommonData.Error;
            ClientSize = new Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            TextBox textBoxMessage = new TextBox();
            textBoxMessage.Multiline = true;
            textBoxMessage.ReadOnly = true;
            // Without a log only the message is shown; with one, a blank line separates it from
            // the log file's name.
            textBoxMessage.Text = log == null ? message : message + "\r\n\r\nLog: " + log.FileName;
            textBoxMessage.SetBounds(10, 10, 400, 140);
            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            // The button's DialogResult ends the modal dialog when it is clicked, and AcceptButton
            // lets Enter do the same.
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.SetBounds(325, 162, 85, 28);
            AcceptButton = buttonOk;
            Controls.AddRange(new Control[] { textBoxMessage, buttonOk });
        }

        public DialogResult ShowModal(IWin32Window owner)
        {
            return ShowDialog(owner);
        }
    }
}
