// Stand-in for DevExpress WinForms (DevExpress.XtraBars), written from the project's calls. Bars are WinForms
// ToolStrips (the main menu a MenuStrip) shown in the bar dock controls of the form; each bar item makes the
// ToolStrip items of its links and raises ItemClick when one is clicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph, CaptionInMenu }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemEventFireMode { Default, Immediate, Postponed }
    [Flags] public enum BarLinkUserDefines { None = 0, Caption = 1, PaintStyle = 2, Glyph = 4, Width = 8, KeyTip = 16 }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class BarItemImageOptions
    {
        public event EventHandler Changed;
        Image image; int imageIndex = -1;
        public Image Image { get => image; set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image LargeImage { get; set; }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public int LargeImageIndex { get; set; } = -1;
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
    }

    public class BarItemAppearance
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    /// <summary>A command of the bars; every link of it becomes a ToolStrip item.</summary>
    public class BarItem : Component
    {
        readonly List<ToolStripItem> shown = new List<ToolStripItem>();
        string caption = string.Empty;
        bool enabled = true;
        BarItemVisibility visibility;
        BarManager manager;

        public BarItem()
        {
            ImageOptions.Changed += (s, e) => Update();
        }

        public BarManager Manager
        {
            get => manager;
            set { manager = value; if (value != null && !value.Items.Contains(this)) value.Items.Add(this); }
        }

        public Ribbon.RibbonControl Ribbon { get; internal set; }

        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public BarShortcut ItemShortcut { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public int MergeOrder { get; set; }
        public BarItemEventFireMode ItemClickFireMode { get; set; }
        public Guid CategoryGuid { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public XtraEditors.Controls.BorderStyles Border { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BarItemAppearance ItemAppearance { get; } = new BarItemAppearance();

        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public Image LargeGlyph { get => ImageOptions.LargeImage; set => ImageOptions.LargeImage = value; }

        public virtual string Caption { get => caption; set { caption = value ?? string.Empty; Update(); } }
        public bool Enabled { get => enabled; set { enabled = value; Update(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Update(); } }

        /// <summary>Makes the ToolStrip item that shows one link of this item.</summary>
        internal ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem t = CreateToolStripItemCore(inMenu);
            t.Tag = link;
            t.Click += (s, e) => OnClick(link);
            shown.Add(t);
            UpdateItem(t);
            return t;
        }

        protected virtual ToolStripItem CreateToolStripItemCore(bool inMenu) => inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();

        /// <summary>Shows the item's state in each of its ToolStrip items.</summary>
        protected void Update() { if (updating == 0) foreach (ToolStripItem t in shown) UpdateItem(t); }

        protected virtual void UpdateItem(ToolStripItem t)
        {
            t.Text = Caption;
            t.Enabled = Enabled;
            t.Visible = Visibility == BarItemVisibility.Always || Visibility == BarItemVisibility.OnlyInRuntime;
            t.ToolTipText = Hint;
            Image image = ImageOptions.Image;
            if (image == null && ImageOptions.ImageIndex >= 0 && Manager?.Images is ImageCollection ic && ImageOptions.ImageIndex < ic.Images.Count) image = ic.Images[ImageOptions.ImageIndex];
            t.Image = image;
            t.DisplayStyle = image != null && PaintStyle != BarItemPaintStyle.CaptionGlyph && !(t is ToolStripMenuItem) && !string.IsNullOrEmpty(Caption) ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.ImageAndText;
            if (t is ToolStripMenuItem mi && ItemShortcut != null) { try { mi.ShortcutKeys = ItemShortcut.Key; } catch (InvalidEnumArgumentException) { } }
        }

        int updating;
        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (updating > 0) updating--; Update(); }

        /// <summary>Raises ItemClick on the item, then on its manager or ribbon.</summary>
        public void PerformClick() => OnClick(null);

        protected virtual void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            var e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            Manager?.RaiseItemClick(e);
            Ribbon?.RaiseItemClick(e);
        }

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;
    }

    public class BarButtonItem : BarItem
    {
        bool down;

        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageOptions.ImageIndex = imageIndex; }

        public BarButtonStyle ButtonStyle { get; set; }
        public Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public void Toggle() => Down = !Down;
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; }
        public DevExpress.Utils.Menu.IDXDropDownControl DropDownControl { get; set; }
        public bool ActAsDropDown { get; set; }

        public bool Down
        {
            get => down;
            set
            {
                if (down == value) return;
                down = value;
                if (value && GroupIndex != 0 && Manager != null)
                    foreach (BarButtonItem other in Manager.Items.OfType<BarButtonItem>())
                        if (other != this && other.GroupIndex == GroupIndex) other.Down = false;
                Update();
                DownChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        protected override ToolStripItem CreateToolStripItemCore(bool inMenu)
        {
            if (DropDownControl != null && !inMenu) return new ToolStripSplitButton();
            return base.CreateToolStripItemCore(inMenu);
        }

        protected override void UpdateItem(ToolStripItem t)
        {
            base.UpdateItem(t);
            if (t is ToolStripButton b) b.Checked = down;
            if (t is ToolStripMenuItem m) m.Checked = down;
            if (t is ToolStripSplitButton s && DropDownControl != null)
            {
                ToolStripDropDown d = DropDownControl is PopupMenu pm ? pm.Strip : (DropDownControl as PopupControlContainer)?.DropDown;
                if (d != null && s.DropDown != d) s.DropDown = d;
            }
        }

        protected override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
                Down = GroupIndex != 0 && !AllowAllUp ? true : !Down;
            base.OnClick(link);
        }

        public event ItemClickEventHandler DownChanged;
    }

    public class BarCheckItem : BarItem
    {
        bool isChecked;

        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool isChecked) { Manager = manager; this.isChecked = isChecked; }

        public int GroupIndex { get; set; }

        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; Update(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); }
        }

        protected override void UpdateItem(ToolStripItem t)
        {
            base.UpdateItem(t);
            if (t is ToolStripButton b) b.Checked = isChecked;
            if (t is ToolStripMenuItem m) m.Checked = isChecked;
        }

        protected override void OnClick(BarItemLink link) { Checked = !Checked; base.OnClick(link); }

        public event ItemClickEventHandler CheckedChanged;
    }

    public class BarToggleSwitchItem : BarCheckItem { }

    public class BarStaticItem : BarItem
    {
        protected override ToolStripItem CreateToolStripItemCore(bool inMenu) => new ToolStripLabel();
        public bool AutoSize { get; set; }
        public int Width { get; set; }
    }

    /// <summary>A bar item that hosts an editor made by its repository item.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;

        public BarEditItem() { }
        public BarEditItem(BarManager manager, RepositoryItem edit) { Manager = manager; Edit = edit; }

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;
        public int EditHeight { get; set; }

        public object EditValue
        {
            get => editValue;
            set { if (Equals(editValue, value)) return; editValue = value; Update(); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        protected override ToolStripItem CreateToolStripItemCore(bool inMenu)
        {
            XtraEditors.BaseEdit edit = (Edit ?? new RepositoryItemTextEdit()).CreateEditor();
            edit.Width = EditWidth;
            edit.Font = edit.Font;   // the editor keeps its own font, not the bar's larger one that its box would not fit
            edit.EditValue = editValue;
            edit.EditValueChanged += (s, e) => EditValue = edit.EditValue;
            var host = new ToolStripControlHost(edit);
            hosts.Add(host);
            return host;
        }

        protected override void UpdateItem(ToolStripItem t)
        {
            if (t is ToolStripControlHost h && h.Control is XtraEditors.BaseEdit edit) { edit.EditValue = editValue; edit.Enabled = Enabled; t.Visible = Visibility != BarItemVisibility.Never; }
            else base.UpdateItem(t);
        }

        /// <summary>The editor of this item that has the focus, if any.</summary>
        internal XtraEditors.BaseEdit FocusedEditor => hosts.Select(h => h.Control).OfType<XtraEditors.BaseEdit>().FirstOrDefault(e => e.ContainsFocus);

        readonly List<ToolStripControlHost> hosts = new List<ToolStripControlHost>();

        public event EventHandler EditValueChanged;
    }

    public class BarEditItemLink : BarItemLink
    {
        internal BarEditItemLink(BarEditItem item) : base(item, false) { }

        /// <summary>Takes the value of the item's focused editor.</summary>
        public void PostEditor()
        {
            var item = (BarEditItem)Item;
            XtraEditors.BaseEdit edit = item.FocusedEditor;
            if (edit != null) item.EditValue = edit.EditValue;
        }
    }

    /// <summary>A list of strings shown as menu entries; clicking one sets ItemIndex.</summary>
    public class BarListItem : BarItem
    {
        public List<string> Strings { get; } = new List<string>();
        public int ItemIndex { get; set; } = -1;
        public bool ShowChecks { get; set; }
        public bool ShowNumbers { get; set; }
        public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();
        public int DataIndex => ItemIndex;

        protected override ToolStripItem CreateToolStripItemCore(bool inMenu)
        {
            var m = new ToolStripMenuItem();
            m.DropDownOpening += (s, e) =>
            {
                m.DropDownItems.Clear();
                for (int i = 0; i < Strings.Count; i++)
                {
                    int index = i;
                    var entry = new ToolStripMenuItem(Strings[i]) { Checked = ShowChecks && i == ItemIndex };
                    entry.Click += (s2, e2) => { ItemIndex = index; ListItemClick?.Invoke(this, new ListItemClickEventArgs(index)); };
                    m.DropDownItems.Add(entry);
                }
            };
            m.DropDownItems.Add(new ToolStripMenuItem());
            return m;
        }

        public event ListItemClickEventHandler ListItemClick;
    }

    public class ListItemClickEventArgs : EventArgs
    {
        public ListItemClickEventArgs(int index) { Index = index; }
        public int Index { get; }
    }
    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    /// <summary>A link of an item in a bar, a sub-menu or a popup menu.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public string Caption => Item.Caption;
        public object Data { get; set; }
        public bool Visible => Item.Visibility == BarItemVisibility.Always;
    }

    public class BarButtonItemLink : BarItemLink { internal BarButtonItemLink(BarItem item, bool beginGroup) : base(item, beginGroup) { } }
    public class BarStaticItemLink : BarItemLink { internal BarStaticItemLink(BarItem item, bool beginGroup) : base(item, beginGroup) { } }

    /// <summary>The links of a bar, a sub-menu or a page group; a change rebuilds the ToolStrip items.</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        readonly List<BarItemLink> links = new List<BarItemLink>();
        internal event EventHandler Changed;

        public int Count => links.Count;
        public BarItemLink this[int index] => links[index];

        public BarItemLink Add(BarItem item) => Add(item, false);

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = item is BarButtonItem ? new BarButtonItemLink(item, beginGroup) : item is BarStaticItem ? new BarStaticItemLink(item, beginGroup) : new BarItemLink(item, beginGroup);
            links.Add(link);
            Changed?.Invoke(this, EventArgs.Empty);
            return link;
        }

        public BarItemLink Insert(int index, BarItem item)
        {
            BarItemLink link = Add(item);
            links.Remove(link);
            links.Insert(Math.Max(0, Math.Min(index, links.Count)), link);
            Changed?.Invoke(this, EventArgs.Empty);
            return link;
        }

        public void RemoveAt(int index) { links.RemoveAt(index); Changed?.Invoke(this, EventArgs.Empty); }
        public void Remove(BarItemLink link) { links.Remove(link); Changed?.Invoke(this, EventArgs.Empty); }
        public void Clear() { links.Clear(); Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>Fills a ToolStrip item list with the links' items.</summary>
        internal void FillInto(ToolStripItemCollection target, bool inMenu)
        {
            target.Clear();
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                // An editor in a bar shows its caption before it (a check box has its own).
                if (!inMenu && link.Item is BarEditItem e && !(e.Edit is RepositoryItemCheckEdit) && !string.IsNullOrEmpty(e.Caption)) target.Add(new ToolStripLabel(e.Caption));
                target.Add(link.Item.CreateToolStripItem(link, inMenu));
            }
        }

        public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>How the designer lists an item in a bar.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup) : this(item, beginGroup) { }
        public LinkPersistInfo(BarLinkUserDefines userDefine, bool mostRecentlyUsed, BarItem item, bool beginGroup) : this(item, beginGroup) { }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false) { }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
            : this(item, beginGroup) { }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, Image glyph, BarItemPaintStyle paintStyle)
            : this(item, beginGroup) { }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, Image glyph, BarItemPaintStyle paintStyle, string keyTip, string dropDownKeyTip)
            : this(item, beginGroup) { }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class LinksInfo : List<LinkPersistInfo>
    {
        internal BarItemLinkCollection Target { get; set; }
        public new void AddRange(IEnumerable<LinkPersistInfo> infos) { foreach (LinkPersistInfo i in infos) Add(i); }
        public new void Add(LinkPersistInfo info) { base.Add(info); Target?.Add(info.Item, info.BeginGroup); }
    }

    /// <summary>A sub-menu: its links are shown in a drop-down.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            LinksPersistInfo.Target = ItemLinks;
            ItemLinks.Changed += (s, e) => Update();
        }

        public BarSubItem(BarManager manager, string caption) : this() { Manager = manager; Caption = caption; }

        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (BarItem i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();

        protected override ToolStripItem CreateToolStripItemCore(bool inMenu)
        {
            ToolStripDropDownItem d = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            d.DropDownOpening += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
            return d;
        }

        protected override void UpdateItem(ToolStripItem t)
        {
            base.UpdateItem(t);
            if (t is ToolStripDropDownItem d) ItemLinks.FillInto(d.DropDownItems, true);
        }

        public event EventHandler Popup;
    }

    public class BarButtonGroup : BarSubItem
    {
        protected override ToolStripItem CreateToolStripItemCore(bool inMenu) => new ToolStripDropDownButton();
    }

    public class RibbonGalleryBarItem : BarItem
    {
        public Ribbon.RibbonGallery Gallery { get; } = new Ribbon.RibbonGallery();
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
        public bool DisableCustomization { get; set; }
        public bool MultiLine { get; set; }
        public bool RotateWhenVertical { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool AllowRename { get; set; }
        public bool AllowDelete { get; set; }
    }

    /// <summary>A toolbar, shown as a ToolStrip (the main menu as a MenuStrip) in the dock control of its DockStyle.</summary>
    public class Bar
    {
        ToolStrip strip;
        bool visible = true;

        public Bar() { LinksPersistInfo.Target = ItemLinks; ItemLinks.Changed += (s, e) => Rebuild(); }
        public Bar(BarManager manager) : this() { Manager = manager; }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public int Offset { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public bool IsMainMenu => Manager?.MainMenu == this;

        public bool Visible { get => visible; set { visible = value; if (strip != null) strip.Visible = value; } }

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (BarItem i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();

        /// <summary>Shows the links listed by the designer again.</summary>
        public void Reset()
        {
            ItemLinks.Clear();
            foreach (LinkPersistInfo i in LinksPersistInfo) ItemLinks.Add(i.Item, i.BeginGroup);
        }

        /// <summary>The ToolStrip of the bar, created on first use.</summary>
        internal ToolStrip Strip
        {
            get
            {
                if (strip == null)
                {
                    strip = IsMainMenu ? new MenuStrip() : Manager?.StatusBar == this ? new StatusStrip() : new ToolStrip();
                    strip.Tag = this;
                    strip.Dock = System.Windows.Forms.DockStyle.Top;
                    strip.Visible = visible;
                    Rebuild();
                }
                return strip;
            }
        }

        void Rebuild()
        {
            if (strip == null) return;
            ItemLinks.FillInto(strip.Items, IsMainMenu);
            foreach (ToolStripItem t in strip.Items)
                if (t.Tag is BarItemLink l && l.Item.Alignment == BarItemLinkAlignment.Right) t.Alignment = ToolStripItemAlignment.Right;
        }
    }

    public class Bars : List<Bar>
    {
        readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public new void Add(Bar bar) { bar.Manager = manager; base.Add(bar); manager.LayoutBars(); }
        public new void AddRange(IEnumerable<Bar> bars) { foreach (Bar b in bars) Add(b); }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
    }

    public class BarItems : List<BarItem>
    {
        readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public new void Add(BarItem item) { if (Contains(item)) return; base.Add(item); item.Manager = manager; }
        public new void AddRange(IEnumerable<BarItem> items) { foreach (BarItem i in items) Add(i); }
    }

    public class BarDockControls : List<BarDockControl>
    {
        readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        public new void Add(BarDockControl c) { c.Manager = manager; base.Add(c); manager.LayoutBars(); }
    }

    public class BarManagerCategory
    {
        public BarManagerCategory() { }
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController() { }

        /// <summary>The designer's initialization bracket; nothing to defer.</summary>
        public void BeginInit() { }
        public void EndInit() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public BarPropertiesBar PropertiesBar { get; } = new BarPropertiesBar();
        public BarPropertiesDocking PropertiesDocking { get; } = new BarPropertiesDocking();
    }

    public class BarPropertiesBar { public bool AllowLinkLighting { get; set; } }
    public class BarPropertiesDocking { public Docking2010.Views.DockingViewStyle ViewStyle { get; set; } }

    /// <summary>Owns the bars and items of a form; the bars appear in the form's bar dock controls.</summary>
    public class BarManager : Component, ISupportInitialize, DevExpress.Utils.Menu.IDXMenuManager
    {
        Bar mainMenu, statusBar;

        public BarManager() { Bars = new Bars(this); Items = new BarItems(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; }
        public BarItems Items { get; }
        public BarDockControls DockControls { get; }
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public Control Form { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool TransparentEditorsMode { get; set; }
        public BarAndDockingController Controller { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public Docking.DockManager DockManager { get; set; }

        public Bar MainMenu { get => mainMenu; set { mainMenu = value; LayoutBars(); } }
        public Bar StatusBar { get => statusBar; set { statusBar = value; LayoutBars(); } }

        public void BeginInit() { }
        public void EndInit() => LayoutBars();
        public void BeginUpdate() { }
        public void EndUpdate() => LayoutBars();
        public void ForceInitialize() => LayoutBars();

        /// <summary>The editor of a bar edit item that has the focus, and its link.</summary>
        public XtraEditors.BaseEdit ActiveEditor => Items.OfType<BarEditItem>().Select(i => i.FocusedEditor).FirstOrDefault(e => e != null);
        public BarEditItemLink ActiveEditItemLink
        {
            get { BarEditItem item = Items.OfType<BarEditItem>().FirstOrDefault(i => i.FocusedEditor != null); return item == null ? null : new BarEditItemLink(item); }
        }

        /// <summary>Opens the customization of the bars; the stand-in's bars have no customization dialog.</summary>
        public void Customize() { }

        /// <summary>Writes which bars are visible.</summary>
        public void SaveToStream(System.IO.Stream stream)
        {
            var w = new System.IO.StreamWriter(stream);
            foreach (Bar b in Bars) w.WriteLine(b.BarName + "=" + b.Visible);
            w.Flush();
        }

        public void RestoreFromStream(System.IO.Stream stream)
        {
            var r = new System.IO.StreamReader(stream);
            for (string line = r.ReadLine(); line != null; line = r.ReadLine())
            {
                int i = line.LastIndexOf('=');
                Bar b = i > 0 ? Bars[line.Substring(0, i)] : null;
                if (b != null && bool.TryParse(line.Substring(i + 1), out bool v)) b.Visible = v;
            }
        }

        /// <summary>Puts each bar's ToolStrip into the dock control of its side (or its standalone dock control).</summary>
        internal void LayoutBars()
        {
            foreach (Bar bar in Bars.OrderBy(b => b.DockRow).ThenBy(b => b.DockCol))
            {
                Control host = bar.DockStyle == BarDockStyle.Standalone ? (Control)bar.StandaloneBarDockControl
                    : DockControls.FirstOrDefault(d => d.DockStyle == ToDock(bar.DockStyle));
                if (host == null) continue;
                ToolStrip strip = bar.Strip;
                if (strip.Parent != host) { host.Controls.Add(strip); strip.BringToFront(); }
            }
            foreach (BarDockControl d in DockControls) d.FitToBars();
        }

        static DockStyle ToDock(BarDockStyle s)
            => s == BarDockStyle.Left ? DockStyle.Left : s == BarDockStyle.Right ? DockStyle.Right : s == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;

        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        public event ItemClickEventHandler ItemClick;
    }

    /// <summary>The strip along one side of a form in which the bars of that side are shown.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public BarManager Manager { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public new DockStyle Dock { get => base.Dock; set { base.Dock = value; Manager?.LayoutBars(); } }
        internal DockStyle DockStyle => base.Dock;

        /// <summary>Sized to its shown bars (whether or not the form is shown yet); without any it takes no room.</summary>
        internal void FitToBars()
        {
            int size = 0;
            foreach (Control c in Controls) if (c.Tag is Bar b ? b.Visible : c.Visible) size += Dock == DockStyle.Left || Dock == DockStyle.Right ? c.Width : c.PreferredSize.Height;
            if (Dock == DockStyle.Left || Dock == DockStyle.Right) Width = size; else Height = size;
            Visible = size > 0;
        }
    }

    public class StandaloneBarDockControl : BarDockControl { }

    /// <summary>A control shown as the drop-down of a bar button.</summary>
    public class PopupControlContainer : Panel, DevExpress.Utils.Menu.IDXDropDownControl, ISupportInitialize
    {
        ToolStripDropDown dropDown;

        /// <summary>The designer's initialization bracket; nothing to defer.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        public PopupControlContainer() { Visible = false; }
        public PopupControlContainer(IContainer container) : this() { container?.Add(this); }

        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }

        public new XtraEditors.Controls.BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? XtraEditors.Controls.BorderStyles.NoBorder : XtraEditors.Controls.BorderStyles.Simple;
            set => base.BorderStyle = value == XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        internal ToolStripDropDown DropDown
        {
            get
            {
                if (dropDown == null)
                {
                    dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                    dropDown.Opening += (s, e) =>
                    {
                        Visible = true;
                        dropDown.Items.Clear();
                        dropDown.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Size = Size, Margin = Padding.Empty });
                        OnPopup();
                    };
                    dropDown.Closed += (s, e) => OnCloseUp(null);
                    dropDown.Items.Add(new ToolStripMenuItem());
                }
                return dropDown;
            }
        }

        protected virtual void OnPopup() => Popup?.Invoke(this, EventArgs.Empty);
        protected virtual void OnCloseUp(Controls.CustomPopupBarControl prevControl) => CloseUp?.Invoke(this, EventArgs.Empty);

        public void ShowPopup(Point screenPoint) => DropDown.Show(screenPoint);
        public void HidePopup() => dropDown?.Close();

        public event EventHandler Popup;
        public event EventHandler CloseUp;
    }

    /// <summary>A context menu of bar items, on a ContextMenuStrip.</summary>
    public class PopupMenu : Component, DevExpress.Utils.Menu.IDXDropDownControl, ISupportInitialize
    {
        ContextMenuStrip strip;

        /// <summary>The designer's initialization bracket; nothing to defer.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        public PopupMenu() { LinksPersistInfo.Target = ItemLinks; }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }

        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }
        public string Name { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarMenuAppearance MenuAppearance { get; } = new BarMenuAppearance();

        internal ContextMenuStrip Strip
        {
            get
            {
                if (strip == null)
                {
                    strip = new ContextMenuStrip();
                    strip.Opening += (s, e) => { ItemLinks.FillInto(strip.Items, true); var c = new CancelEventArgs(); BeforePopup?.Invoke(this, c); e.Cancel = c.Cancel; };
                    strip.Opened += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
                    strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
                    strip.Items.Add(new ToolStripMenuItem());
                }
                return strip;
            }
        }

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (BarItem i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();

        /// <summary>Shows the menu at a screen point.</summary>
        public void ShowPopup(Point screenPoint)
        {
            ItemLinks.FillInto(Strip.Items, true);
            Strip.Show(screenPoint);
        }

        public void ShowPopup(BarManager manager, Point screenPoint) => ShowPopup(screenPoint);

        public void HidePopup() => strip?.Close();

        public bool Visible => strip != null && strip.Visible;

        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;
    }

    public class BarMenuAppearance
    {
        public AppearanceObject HeaderItemAppearance { get; } = new AppearanceObject();
        public BarItemAppearance AppearanceMenu { get; } = new BarItemAppearance();
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public enum DockingViewStyle { Default, Classic, Light }
}
