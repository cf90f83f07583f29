// Stand-in for the outside WinForms control library "TD.SandDock" (tabbed pages), written from the manager's calls:
// TabControl (TabPages: Add/AddRange/Remove/Clear/Contains/Count/SetChildIndex, SelectedPage, SelectedPageChanged)
// and TabPage (Text, TabImage, Enabled). Built on plain WinForms controls: a ToolStrip with one button per page
// on top and the selected page below it; the other pages are hidden. Pages may be added through TabPages or Controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>A page of a <see cref="TabControl"/>; its header button shows Text and TabImage.</summary>
    public class TabPage : Panel
    {
        private Image tabImage;
        internal TabControl Owner;
        internal readonly ToolStripButton Button = new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };

        public TabPage() { }
        public TabPage(string text) { Text = text; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text { get { return base.Text; } set { base.Text = value; } }

        /// <summary>Image shown in the page's header button.</summary>
        [DefaultValue(null)]
        public Image TabImage { get { return tabImage; } set { tabImage = value; Button.Image = value; } }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Button.Text = Text; }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Button.Enabled = Enabled; }
    }

    /// <summary>Tab control: header buttons on top, the selected page fills the rest.</summary>
    [DefaultEvent("SelectedPageChanged")]
    public class TabControl : Control
    {
        private readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, AutoSize = false, Dock = DockStyle.None, RenderMode = ToolStripRenderMode.System };
        private readonly TabPageCollection pages;
        private TabPage selected;

        /// <summary>Raised whenever SelectedPage changes (click on a header, assignment, or removal of the selected page).</summary>
        public event EventHandler SelectedPageChanged;

        public TabControl()
        {
            pages = new TabPageCollection(this);
            Controls.Add(strip);
            Size = new Size(300, 200);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TabPageCollection TabPages { get { return pages; } }

        /// <summary>The page shown; only a page of this control (or null) can be selected.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TabPage SelectedPage
        {
            get { return selected; }
            set { if (value == null || pages.Contains(value)) Select(value); }
        }

        private void Select(TabPage page)
        {
            if (page == selected) return;
            selected = page;
            foreach (TabPage p in pages) { p.Visible = p == page; p.Button.Checked = p == page; }
            PerformLayout();
            OnSelectedPageChanged(EventArgs.Empty);
        }

        protected virtual void OnSelectedPageChanged(EventArgs e) { SelectedPageChanged?.Invoke(this, e); }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            TabPage p = e.Control as TabPage;
            if (p == null || pages.List.Contains(p)) return;
            pages.List.Add(p);
            p.Owner = this;
            p.Button.Text = p.Text;
            p.Button.Click += PageButtonClick;
            strip.Items.Add(p.Button);
            p.Visible = false;
            if (selected == null) Select(p); else PerformLayout();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            TabPage p = e.Control as TabPage;
            if (p == null) return;
            int i = pages.List.IndexOf(p);
            if (i < 0) return;
            pages.List.RemoveAt(i);
            p.Owner = null;
            p.Button.Click -= PageButtonClick;
            p.Button.Checked = false;
            strip.Items.Remove(p.Button);
            p.Visible = true;
            if (p == selected)
            {
                selected = null;
                Select(pages.Count == 0 ? null : pages[Math.Min(i, pages.Count - 1)]);
            }
        }

        private void PageButtonClick(object sender, EventArgs e)
        {
            foreach (TabPage p in pages)
                if (p.Button == sender) { Select(p); return; }
        }

        internal void MoveButton(TabPage p, int index)
        {
            strip.Items.Remove(p.Button);
            strip.Items.Insert(index, p.Button);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int h = Math.Max(25, strip.GetPreferredSize(Size.Empty).Height);
            Rectangle c = ClientRectangle;
            strip.SetBounds(0, 0, c.Width, h);
            foreach (TabPage p in pages) p.SetBounds(0, h, c.Width, Math.Max(0, c.Height - h));
        }

        /// <summary>The pages of a TabControl, in header order.</summary>
        public class TabPageCollection : IEnumerable<TabPage>
        {
            private readonly TabControl owner;
            internal readonly List<TabPage> List = new List<TabPage>();
            internal TabPageCollection(TabControl owner) { this.owner = owner; }

            public int Count { get { return List.Count; } }
            public TabPage this[int index] { get { return List[index]; } }
            public bool Contains(TabPage page) { return List.Contains(page); }
            public int IndexOf(TabPage page) { return List.IndexOf(page); }
            public void Add(TabPage page) { if (!List.Contains(page)) owner.Controls.Add(page); }
            public void AddRange(TabPage[] pages) { foreach (TabPage p in pages) Add(p); }
            public void Remove(TabPage page) { if (List.Contains(page)) owner.Controls.Remove(page); }

            public void Clear()
            {
                owner.Select(null);
                foreach (TabPage p in List.ToArray()) owner.Controls.Remove(p);
            }

            /// <summary>Moves a page to the given header position.</summary>
            public void SetChildIndex(TabPage page, int index)
            {
                if (!List.Remove(page)) throw new ArgumentException("The page does not belong to this TabControl.", "page");
                index = Math.Max(0, Math.Min(index, List.Count));
                List.Insert(index, page);
                owner.MoveButton(page, index);
            }

            public IEnumerator<TabPage> GetEnumerator() { return List.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
        }
    }
}
