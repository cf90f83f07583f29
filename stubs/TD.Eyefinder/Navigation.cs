// Stand-in for the outside WinForms control library "TD.Eyefinder" (an Outlook-style navigation bar), written from
// the manager's calls: NavigationBar (SelectedPane, ShowPanes, SelectedPaneChanged, Click), NavigationPane (Listed,
// Text, Click) and HeaderControl (a panel with a caption line showing Text). Built on plain WinForms controls:
// the bar shows the selected pane's Text as caption, the selected pane below it and one button per listed pane
// at the bottom (the first ShowPanes as full-width rows, the rest as small buttons side by side).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.Eyefinder
{
    /// <summary>A pane of a <see cref="NavigationBar"/>; holds the controls shown while it is selected.</summary>
    public class NavigationPane : Panel
    {
        private bool listed = true;
        internal NavigationBar Owner;
        internal readonly Button Button = new Button { FlatStyle = FlatStyle.System, TabStop = false };

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text { get { return base.Text; } set { base.Text = value; } }

        /// <summary>Whether the pane has a button in the bar (an unlisted pane can still be selected in code).</summary>
        [DefaultValue(true)]
        public bool Listed
        {
            get { return listed; }
            set { if (listed == value) return; listed = value; Owner?.PerformLayout(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Button.Text = Text;
            if (Owner != null) { Owner.PerformLayout(); Owner.Invalidate(); }
        }

        internal void RaiseClick() { OnClick(EventArgs.Empty); }
    }

    /// <summary>Navigation bar: caption, selected pane, pane buttons. A click on a pane button selects the pane
    /// and raises the pane's Click and then the bar's Click (ModifierKeys tell a shift-click).</summary>
    [DefaultEvent("SelectedPaneChanged")]
    public class NavigationBar : Control
    {
        private const int CaptionHeight = 24, ButtonHeight = 28;
        private readonly NavigationPaneCollection panes;
        private NavigationPane selected;
        private int showPanes = 5;
        private Font bold;
        private Font BoldFont { get { return bold ?? (bold = new Font(Font, FontStyle.Bold)); } }

        public event EventHandler SelectedPaneChanged;

        public NavigationBar()
        {
            panes = new NavigationPaneCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            Size = new Size(200, 400);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationPaneCollection Panes { get { return panes; } }

        /// <summary>The pane shown; only a pane of this bar (or null) can be selected.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NavigationPane SelectedPane
        {
            get { return selected; }
            set
            {
                if (value == selected || (value != null && !panes.Contains(value))) return;
                selected = value;
                foreach (NavigationPane p in panes)
                {
                    p.Visible = p == value;
                    p.Button.Font = p == value ? BoldFont : null;
                }
                PerformLayout();
                Invalidate();
                OnSelectedPaneChanged(EventArgs.Empty);
            }
        }

        /// <summary>Number of listed panes shown as full-width buttons; the others get small buttons.</summary>
        [DefaultValue(5)]
        public int ShowPanes
        {
            get { return showPanes; }
            set { showPanes = Math.Max(0, value); PerformLayout(); }
        }

        protected virtual void OnSelectedPaneChanged(EventArgs e) { SelectedPaneChanged?.Invoke(this, e); }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            NavigationPane p = e.Control as NavigationPane;
            if (p == null || panes.List.Contains(p)) return;
            panes.List.Add(p);
            p.Owner = this;
            p.Button.Text = p.Text;
            p.Button.Click += PaneButtonClick;
            Controls.Add(p.Button);
            p.Visible = false;
            if (selected == null) SelectedPane = p; else PerformLayout();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            NavigationPane p = e.Control as NavigationPane;
            if (p == null || !panes.List.Remove(p)) return;
            p.Owner = null;
            p.Button.Click -= PaneButtonClick;
            Controls.Remove(p.Button);
            p.Visible = true;
            if (p == selected) { selected = null; SelectedPane = panes.Count > 0 ? panes[0] : null; }
            PerformLayout();
        }

        private void PaneButtonClick(object sender, EventArgs e)
        {
            foreach (NavigationPane p in panes)
                if (p.Button == sender)
                {
                    SelectedPane = p;
                    p.RaiseClick();
                    OnClick(EventArgs.Empty);
                    return;
                }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle c = ClientRectangle;
            List<NavigationPane> listed = new List<NavigationPane>();
            foreach (NavigationPane p in panes) { p.Button.Visible = p.Listed; if (p.Listed) listed.Add(p); }
            int large = Math.Min(showPanes, listed.Count);
            // small buttons flow in rows from the left
            List<Rectangle> small = new List<Rectangle>();
            int x = 0, rows = 0;
            for (int i = large; i < listed.Count; i++)
            {
                int w = Math.Min(c.Width, TextRenderer.MeasureText(listed[i].Text, Font).Width + 16);
                if (rows == 0 || (x > 0 && x + w > c.Width)) { rows++; x = 0; }
                small.Add(new Rectangle(x, (rows - 1) * ButtonHeight, w, ButtonHeight));
                x += w;
            }
            int bottom = (large + rows) * ButtonHeight;
            int top = c.Height - bottom;
            for (int i = 0; i < large; i++) listed[i].Button.SetBounds(0, top + i * ButtonHeight, c.Width, ButtonHeight);
            for (int i = large; i < listed.Count; i++)
            {
                Rectangle r = small[i - large];
                listed[i].Button.SetBounds(r.X, top + large * ButtonHeight + r.Y, r.Width, r.Height);
            }
            foreach (NavigationPane p in panes) p.SetBounds(0, CaptionHeight, c.Width, Math.Max(0, top - CaptionHeight));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, r);
            if (selected != null)
                TextRenderer.DrawText(e.Graphics, selected.Text, BoldFont, r, SystemColors.ActiveCaptionText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && bold != null) { bold.Dispose(); bold = null; }
        }

        /// <summary>The panes of a NavigationBar, in order.</summary>
        public class NavigationPaneCollection : IEnumerable<NavigationPane>
        {
            private readonly NavigationBar owner;
            internal readonly List<NavigationPane> List = new List<NavigationPane>();
            internal NavigationPaneCollection(NavigationBar owner) { this.owner = owner; }

            public int Count { get { return List.Count; } }
            public NavigationPane this[int index] { get { return List[index]; } }
            public bool Contains(NavigationPane pane) { return List.Contains(pane); }
            public void Add(NavigationPane pane) { if (!List.Contains(pane)) owner.Controls.Add(pane); }
            public void AddRange(NavigationPane[] panes) { foreach (NavigationPane p in panes) Add(p); }
            public void Remove(NavigationPane pane) { if (List.Contains(pane)) owner.Controls.Remove(pane); }
            public IEnumerator<NavigationPane> GetEnumerator() { return List.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
        }
    }

    /// <summary>Panel with a caption line on top that shows Text; child controls sit below the caption.</summary>
    public class HeaderControl : Panel
    {
        private const int CaptionHeight = 24;

        public HeaderControl()
        {
            Padding = new Padding(0, CaptionHeight, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text { get { return base.Text; } set { base.Text = value; } }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, r);
            using (Font f = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Text, f, r, SystemColors.ActiveCaptionText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
