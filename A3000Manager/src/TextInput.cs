/*
 * Builds a modal input dialog on each call and returns the typed text, or null when the dialog is
 * cancelled or closed any other way. The static Multiline flag is a one-shot switch: GetUserInput
 * reads it and resets it before building the dialog, so a caller sets it right before the call it
 * should affect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENLABEX
{
    /// <summary>
    /// Einfache Texteingabe: GetUserInput zeigt prompt und vorgabe und gibt den Text zurück, null bei Abbruch.
    /// Multiline gilt nur für den nächsten Aufruf (danach wieder einzeilig).
    /// </summary>
    public static class TextInput
    {
        public static bool Multiline;

        public static string GetUserInput(string prompt, string defaultText)
        {
            // The reset happens before anything else runs, so the next call is single-line even if
            // this one throws.
            bool multi = Multiline;
            Multiline = false;
            using (Form dlg = new Form())
            {
                Label label = new Label();
                TextBox text = new TextBox();
                Button bOK = new Button(), bCancel = new Button();
                label.SetBounds(10, 10, 360, 32);
                label.Text = prompt;
                text.Multiline = multi;
                text.AcceptsReturn = multi;
                text.ScrollBars = multi ? ScrollBars.Vertical : ScrollBars.None;
                text.SetBounds(10, 45, 360, multi ? 150 : 20);
                // Line endings are normalized to CRLF for the multiline box: every CRLF first
                // becomes LF, then every LF becomes CRLF, so "a\nb\r\nc" ends as "a\r\nb\r\nc"
                // with no doubled CR. A null default shows an empty box.
                text.Text = defaultText == null ? string.Empty : (multi ? defaultText.Replace("\r\n", "\n").Replace("\n", "\r\n") : defaultText);
                int y = text.Bottom + 10;
                bOK.SetBounds(214, y, 75, 23);
                bOK.Text = "OK";
                bOK.DialogResult = DialogResult.OK;
                bCancel.SetBounds(295, y, 75, 23);
                bCancel.Text = "Cancel";
                bCancel.DialogResult = DialogResult.Cancel;
                dlg.Controls.AddRange(new Control[] { label, text, bOK, bCancel });
                dlg.ClientSize = new Size(380, y + 33);
                dlg.Text = Application.ProductName;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = dlg.MaximizeBox = dlg.ShowInTaskbar = false;
                // In multiline mode Enter must insert a line break, so OK gets no accept key
                // there; Escape still cancels in both modes.
                dlg.AcceptButton = multi ? null : bOK;
                dlg.CancelButton = bCancel;
                return dlg.ShowDialog() == DialogResult.OK ? text.Text : null;
            }
        }
    }
}
