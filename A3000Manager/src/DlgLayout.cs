using System;
using System.Drawing;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Gemeinsamer schlichter Aufbau der kleinen Dialoge: Zeilen aus Beschriftung und Eingabefeld untereinander,
    /// darunter die Schaltflächen rechtsbündig.
    /// </summary>
    internal static class DlgLayout
    {
        public const int LabelWidth = 170, FieldWidth = 180, RowHeight = 27;

        // Zeile mit Beschriftung links und Feld rechts; y rückt um eine Zeile weiter
        public static void Row(Form form, ref int y, string text, Control field)
        {
            Label label = new Label();
            label.SetBounds(10, y + 3, LabelWidth, 20);
            label.Text = text;
            form.Controls.Add(label);
            Field(form, ref y, field, 20 + LabelWidth);
        }

        // Feld ohne eigene Beschriftung (z. B. CheckBox mit eigenem Text)
        public static void Field(Form form, ref int y, Control field, int x)
        {
            field.SetBounds(x, y, x == 10 ? LabelWidth + 10 + FieldWidth : FieldWidth, field.Height);
            form.Controls.Add(field);
            y += Math.Max(RowHeight, field.Height + 7);
        }

        // Schaltflächen unten rechts, Formular schließen und als Dialog einrichten
        public static void Finish(Form form, int y, string title, params Button[] buttons)
        {
            int width = LabelWidth + FieldWidth + 30;
            int x = width - 10 - buttons.Length * 85 + 10;
            foreach (Button b in buttons)
            {
                b.SetBounds(x, y + 5, 75, 23);
                form.Controls.Add(b);
                x += 85;
            }
            form.ClientSize = new Size(width, y + 38);
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
        }

        public static Button Button(string text, DialogResult result)
        {
            Button b = new Button();
            b.Text = text;
            b.DialogResult = result;
            return b;
        }

        public static NumericUpDown Numeric(NumericUpDown n, decimal min, decimal max)
        {
            n.Minimum = min;
            n.Maximum = max;
            return n;
        }
    }
}
