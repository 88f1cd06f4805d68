// Stand-in for DevExpress WinForms (DevExpress.XtraBars.Docking, .Ribbon), written from the project's calls.
// Dock panels are WinForms Panels docked into the form with a splitter; the ribbon is a MenuStrip whose top-level
// entries are the pages, each page's groups separated in its drop-down; the ribbon form is a Form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility, DockVisibility oldVisibility) { Panel = panel; Visibility = visibility; OldVisibility = oldVisibility; }
        public DockPanel Panel { get; }
        public DockVisibility Visibility { get; }
        public DockVisibility OldVisibility { get; }
    }
    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel) { Panel = panel; }
        public DockPanel Panel { get; }
    }
    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public class ActivePanelChangedEventArgs : DockPanelEventArgs
    {
        public ActivePanelChangedEventArgs(DockPanel panel, DockPanel oldPanel) : base(panel) { OldPanel = oldPanel; }
        public DockPanel OldPanel { get; }
    }
    public delegate void ActivePanelChangedEventHandler(object sender, ActivePanelChangedEventArgs e);

    /// <summary>The client area of a dock panel.</summary>
    public class ControlContainer : Panel { }

    /// <summary>A panel docked at one side of the form, with a caption strip and a splitter.</summary>
    public class DockPanel : Panel
    {
        readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText };
        DockVisibility visibility;
        DockingStyle dock = DockingStyle.Left;

        public DockPanel()
        {
            ControlContainer = new ControlContainer { Dock = DockStyle.Fill };
            Controls.Add(ControlContainer);
            Controls.Add(caption);
            caption.Click += (s, e) => DockManager?.SetActive(this);
        }

        public DockManager DockManager { get; internal set; }
        public ControlContainer ControlContainer { get; }
        public Guid ID { get; set; } = Guid.NewGuid();
        public string TabText { get; set; }
        public string Hint { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public Size OriginalSize { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();

        public override string Text { get => base.Text; set { base.Text = value; caption.Text = value; } }

        public new DockingStyle Dock
        {
            get => dock;
            set
            {
                dock = value;
                base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom
                    : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Fill ? DockStyle.Fill
                    : value == DockingStyle.Left ? DockStyle.Left : DockStyle.None;
            }
        }

        public DockVisibility Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                DockVisibility old = visibility;
                visibility = value;
                Visible = value != DockVisibility.Hidden;
                VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(this, value, old));
                DockManager?.RaiseVisibilityChanged(this, value, old);
            }
        }

        /// <summary>Puts this panel where another panel is (the stand-in keeps one panel a place visible).</summary>
        public void DockAsTab(DockPanel panel)
        {
            if (panel?.Parent == null) return;
            Dock = panel.Dock;
            Size = panel.Size;
            if (Parent != panel.Parent) panel.Parent.Controls.Add(this);
            panel.Visibility = DockVisibility.Hidden;
            Visibility = DockVisibility.Visible;
        }

        /// <summary>As DockAsTab(panel); the stand-in keeps no tab order.</summary>
        public void DockAsTab(DockPanel panel, int index) => DockAsTab(panel);

        public void DockTo(DockPanel panel) => DockAsTab(panel);
        public void DockTo(DockingStyle style) => Dock = style;

        public new void Show() { Visibility = DockVisibility.Visible; DockManager?.SetActive(this); }
        public new void Hide() => Visibility = DockVisibility.Hidden;

        public void Close()
        {
            DockManager?.RaiseClosingPanel(this);
            Visibility = DockVisibility.Hidden;
            DockManager?.RaiseClosedPanel(this);
        }

        public new event VisibilityChangedEventHandler VisibilityChanged;
    }

    public class DockPanelOptions
    {
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowAutoHideButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
    }

    public class DockPanelCollection : List<DockPanel>
    {
        public DockPanel this[string name] => this.FirstOrDefault(p => p.Name == name);
        public DockPanel this[Guid id] => this.FirstOrDefault(p => p.ID == id);
    }

    /// <summary>Makes and keeps the dock panels of a form.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        DockPanel active;
        int initializing;

        public DockManager() { }
        public DockManager(ContainerControl form) { Form = form; }
        public DockManager(IContainer container) { container?.Add(this); }

        public ContainerControl Form { get; set; }
        public DockPanelCollection Panels { get; } = new DockPanelCollection();
        public DockPanelCollection RootPanels => Panels;
        public List<string> TopZIndexControls { get; } = new List<string>();
        public BarAndDockingController Controller { get; set; }
        public object Images { get; set; }
        public bool IsInitialized => initializing == 0;

        public DockPanel ActivePanel { get => active; set => SetActive(value); }

        /// <summary>Adds a panel at a side of the form, with a splitter beside it.</summary>
        public DockPanel AddPanel(DockingStyle dock)
        {
            var panel = new DockPanel { DockManager = this, Size = new Size(200, 200) };
            panel.Dock = dock;
            Panels.Add(panel);
            if (Form != null)
            {
                SuspendRedraw(Form);
                if (dock != DockingStyle.Fill && dock != DockingStyle.Float)
                    Form.Controls.Add(new Splitter { Dock = panel.Dock == DockingStyle.Top ? DockStyle.Top : panel.Dock == DockingStyle.Bottom ? DockStyle.Bottom : panel.Dock == DockingStyle.Right ? DockStyle.Right : DockStyle.Left });
                Form.Controls.Add(panel);
                ResumeRedraw(Form);
            }
            return panel;
        }

        public void RemovePanel(DockPanel panel)
        {
            Panels.Remove(panel);
            panel.Parent?.Controls.Remove(panel);
        }

        internal void SetActive(DockPanel panel)
        {
            if (active == panel) return;
            DockPanel old = active;
            active = panel;
            ActivePanelChanged?.Invoke(this, new ActivePanelChangedEventArgs(panel, old));
        }

        protected virtual void SuspendRedraw(Control control) { }
        protected virtual void ResumeRedraw(Control control) { }

        public void BeginInit() => initializing++;
        public void EndInit() { if (initializing > 0) initializing--; }
        public void BeginUpdate() => initializing++;
        public void EndUpdate() { if (initializing > 0) initializing--; }
        public void ForceInitialize() { }

        /// <summary>Writes the panels' names, visibility and sizes.</summary>
        public void SaveLayoutToXml(string path) => SaveToXml(path);

        public void SaveToXml(string path)
        {
            new XElement("Layout", Panels.Select(p => new XElement("Panel", new XAttribute("Name", p.Name ?? string.Empty),
                new XAttribute("Visibility", p.Visibility), new XAttribute("Width", p.Width), new XAttribute("Height", p.Height)))).Save(path);
        }

        public void RestoreLayoutFromXml(string path) => RestoreFromXml(path);

        public void RestoreFromXml(string path)
        {
            if (!File.Exists(path)) return;
            foreach (XElement e in XElement.Load(path).Elements("Panel"))
            {
                DockPanel p = Panels[(string)e.Attribute("Name")];
                if (p == null) continue;
                p.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), (string)e.Attribute("Visibility"));
                p.Size = new Size((int)e.Attribute("Width"), (int)e.Attribute("Height"));
            }
        }

        /// <summary>Keeps the layout XML in the registry key named by the path (under the current user).</summary>
        public void SaveLayoutToRegistry(string path) => SaveToRegistry(path);

        public void SaveToRegistry(string path)
        {
            string file = Path.GetTempFileName();
            SaveToXml(file);
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path))
                key.SetValue("Layout", File.ReadAllText(file));
            File.Delete(file);
        }

        public void RestoreLayoutFromRegistry(string path) => RestoreFromRegistry(path);

        public void RestoreFromRegistry(string path)
        {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path))
            {
                if (!(key?.GetValue("Layout") is string xml)) return;
                string file = Path.GetTempFileName();
                File.WriteAllText(file, xml);
                RestoreFromXml(file);
                File.Delete(file);
            }
        }

        internal void RaiseVisibilityChanged(DockPanel p, DockVisibility v, DockVisibility old) => VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(p, v, old));
        internal void RaiseClosingPanel(DockPanel p) => ClosingPanel?.Invoke(this, new DockPanelEventArgs(p));
        internal void RaiseClosedPanel(DockPanel p) => ClosedPanel?.Invoke(this, new DockPanelEventArgs(p));

        public event VisibilityChangedEventHandler VisibilityChanged;
        public event ActivePanelChangedEventHandler ActivePanelChanged;
        public event DockPanelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, Office2019, OfficeUniversal, TabletOffice }
    [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup() { ItemLinks.Changed += (s, e) => Page?.Ribbon?.Rebuild(); }
        public RibbonPageGroup(string text) : this() { Text = text; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowCaptionButton { get; set; } = true;
        public bool AllowTextClipping { get; set; } = true;
        public int MergeOrder { get; set; }
        public RibbonPage Page { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonPageGroupCollection : List<RibbonPageGroup>
    {
        readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public new void Add(RibbonPageGroup g) { g.Page = page; base.Add(g); page.Ribbon?.Rebuild(); }
        public new void AddRange(IEnumerable<RibbonPageGroup> groups) { foreach (RibbonPageGroup g in groups) Add(g); }
    }

    public class RibbonPage : Component
    {
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { Text = text; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public RibbonPageGroupCollection Groups { get; }
        public RibbonControl Ribbon { get; internal set; }
    }

    public class RibbonPageCollection : List<RibbonPage>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public new void Add(RibbonPage p) { p.Ribbon = ribbon; base.Add(p); ribbon.Rebuild(); }
        public new void AddRange(IEnumerable<RibbonPage> pages) { foreach (RibbonPage p in pages) Add(p); }
    }

    public class RibbonQuickAccessToolbar
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class GalleryItem
    {
        public GalleryItem() { }
        public GalleryItem(Image image, string caption, string description) { Image = image; Caption = caption; Description = description; }
        public Image Image { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public object Tag { get; set; }
        public bool Checked { get; set; }
    }

    public class GalleryItemGroup
    {
        public string Caption { get; set; }
        public List<GalleryItem> Items { get; } = new List<GalleryItem>();
    }

    public class RibbonGallery
    {
        public List<GalleryItemGroup> Groups { get; } = new List<GalleryItemGroup>();
    }

    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public RibbonCustomizationMenuEventArgs(PopupMenu menu) { CustomizationMenu = menu; }
        public PopupMenu CustomizationMenu { get; }
        public bool ShowCustomizationMenu { get; set; } = true;
    }
    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

    /// <summary>The ribbon: a MenuStrip with one entry per page, each page's groups in its drop-down.</summary>
    public class RibbonControl : MenuStrip, ISupportInitialize
    {
        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Items = new RibbonItems(this);
            Dock = DockStyle.Top;
            Toolbar.ItemLinks.Changed += (s, e) => Rebuild();
            PageHeaderItemLinks.Changed += (s, e) => Rebuild();
        }

        public RibbonPageCollection Pages { get; }
        public new RibbonItems Items { get; }
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public BarItemLinkCollection QuickToolbarItemLinks => Toolbar.ItemLinks;
        public BarItemLinkCollection PageHeaderItemLinks { get; } = new BarItemLinkCollection();
        public XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new XtraEditors.Repository.RepositoryItemCollection();
        public RibbonControlStyle RibbonStyle { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public object ApplicationButtonDropDownControl { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowApplicationButton { get; set; }
        public BarManager Manager { get; set; }
        public DevExpress.Utils.DefaultBoolean TransparentEditorsMode { get; set; }
        public void ForceInitialize() => Rebuild();
        public int MaxItemId { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();
        public BarAndDockingController Controller { get; set; }
        public bool AllowTextClipping { get; set; }
        public bool ShowTitle { get; set; } = true;
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }

        RibbonPage selected;
        public RibbonPage SelectedPage { get => selected ?? Pages.FirstOrDefault(); set { selected = value; SelectedPageChanged?.Invoke(this, EventArgs.Empty); } }

        int init;
        public void BeginInit() => init++;
        public void EndInit() { if (init > 0) init--; Rebuild(); }

        /// <summary>Builds the menu entries from the pages, groups and quick-access links.</summary>
        internal void Rebuild()
        {
            if (init > 0) return;
            base.Items.Clear();
            foreach (BarItemLink link in Toolbar.ItemLinks) base.Items.Add(link.Item.CreateToolStripItem(link, false));
            foreach (RibbonPage page in Pages.Where(p => p.Visible))
            {
                var entry = new ToolStripMenuItem(page.Text) { Tag = page };
                entry.DropDownOpening += (s, e) => SelectedPage = page;
                foreach (RibbonPageGroup group in page.Groups.Where(g => g.Visible))
                {
                    if (entry.DropDownItems.Count > 0) entry.DropDownItems.Add(new ToolStripSeparator());
                    var items = new ToolStripMenuItem(group.Text) { Enabled = false };
                    entry.DropDownItems.Add(items);
                    foreach (BarItemLink link in group.ItemLinks)
                    {
                        if (link.BeginGroup) entry.DropDownItems.Add(new ToolStripSeparator());
                        entry.DropDownItems.Add(link.Item.CreateToolStripItem(link, true));
                    }
                }
                base.Items.Add(entry);
            }
            foreach (BarItemLink link in PageHeaderItemLinks)
            {
                ToolStripItem t = link.Item.CreateToolStripItem(link, false);
                t.Alignment = ToolStripItemAlignment.Right;
                base.Items.Add(t);
            }
        }

        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        public event ItemClickEventHandler ItemClick;
        public event EventHandler SelectedPageChanged;
        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
    }


    public class RibbonItems : List<BarItem>
    {
        readonly RibbonControl ribbon;
        internal RibbonItems(RibbonControl ribbon) { this.ribbon = ribbon; }
        public new void Add(BarItem item) { item.Ribbon = ribbon; base.Add(item); }
        public new void AddRange(IEnumerable<BarItem> items) { foreach (BarItem i in items) Add(i); }
    }

    /// <summary>The status bar below a ribbon form: a StatusStrip of bar item links.</summary>
    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar() { ItemLinks.Changed += (s, e) => ItemLinks.FillInto(base.Items, false); }
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonForm : XtraEditors.XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
    }

    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) : base(container) { }
    }

    public class BackstageViewButtonItem : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public event EventHandler ItemClick;
    }

    public class BackstageViewTabItem : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public Control ContentControl { get; set; }
    }

    public class BackstageViewItemSeparator : Component { public string Name { get; set; } }
}
