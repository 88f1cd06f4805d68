// Stand-in for DevExpress WinForms (DevExpress.XtraTab, .XtraWizard, .XtraWaitForm, .XtraSplashScreen,
// .XtraNavBar, .XtraBars.Alerter), written from the project's calls: tab controls are a WinForms TabControl, the
// wizard a panel that shows one page at a time, the navigation bar a panel of link labels, the wait form a Form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public enum TabOrientation { Default, Horizontal, Vertical }
    public enum TabHeaderLocation { Top, Left, Right, Bottom }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageEventArgs : EventArgs
    {
        public TabPageEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);

    public class XtraTabPageAppearance
    {
        public AppearanceObject PageClient { get; } = new AppearanceObject();
        public AppearanceObject Header { get; } = new AppearanceObject();
    }

    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }
        public bool PageVisible { get; set; } = true;
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
        public bool AllowTouchScroll { get; set; }
        public bool FireScrollEventOnMouseWheel { get; set; }
        public XtraTabPageAppearance Appearance { get; } = new XtraTabPageAppearance();
    }

    /// <summary>Tab pages, on a WinForms TabControl.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        XtraTabPage last;

        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
        public TabHeaderLocation HeaderLocation
        {
            get => (TabHeaderLocation)(int)Alignment;
            set => Alignment = value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : TabAlignment.Top;
        }
        public TabOrientation HeaderOrientation { get; set; }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage old = last;
            last = SelectedTabPage;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(old, last));
        }

        protected override void OnSelected(TabControlEventArgs e) { base.OnSelected(e); Selected?.Invoke(this, new TabPageEventArgs(e.TabPage as XtraTabPage)); }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public new event TabPageEventHandler Selected;
    }
}

namespace DevExpress.XtraWizard
{
    public enum Direction { Backward, Forward }

    public class BaseWizardPage : Panel
    {
        public override string Text { get; set; }
        public string DescriptionText { get; set; }
        public bool AllowNext { get; set; } = true;
        public bool AllowBack { get; set; } = true;
        public bool AllowFinish { get; set; } = true;
    }

    public class WizardPage : BaseWizardPage { }
    public class WelcomeWizardPage : BaseWizardPage { }
    public class CompletionWizardPage : BaseWizardPage { }

    public class WizardPageChangingEventArgs : CancelEventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
        public BaseWizardPage PrevPage { get; }
        public BaseWizardPage Page { get; set; }
        public Direction Direction { get; }
    }
    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
        public BaseWizardPage PrevPage { get; }
        public BaseWizardPage Page { get; }
        public Direction Direction { get; }
    }
    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; }
        public bool Handled { get; set; }
    }
    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    /// <summary>Shows one page at a time with Back, Next, Finish and Cancel buttons below.</summary>
    public class WizardControl : Panel, ISupportInitialize
    {
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
        readonly Button back = new Button { Text = "< Back" }, next = new Button { Text = "Next >" }, cancel = new Button { Text = "Cancel" };
        BaseWizardPage selected;

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            buttons.Controls.AddRange(new Control[] { cancel, next, back });
            Controls.Add(buttons);
            back.Click += (s, e) => Move(-1);
            next.Click += (s, e) => Move(+1);
            cancel.Click += (s, e) => { var ce = new CancelEventArgs(); CancelClick?.Invoke(this, ce); if (!ce.Cancel) CloseForm(DialogResult.Cancel); };
        }

        public List<BaseWizardPage> Pages { get; } = new List<BaseWizardPage>();

        public BaseWizardPage SelectedPage
        {
            get => selected ?? Pages.FirstOrDefault();
            set => Show(value, Pages.IndexOf(value) >= Pages.IndexOf(SelectedPage) ? Direction.Forward : Direction.Backward);
        }

        public void BeginInit() { }
        public void EndInit() => Show(SelectedPage, Direction.Forward);

        void Move(int step)
        {
            int i = Pages.IndexOf(SelectedPage);
            var e = new WizardCommandButtonClickEventArgs(SelectedPage);
            if (step > 0) NextClick?.Invoke(this, e); else PrevClick?.Invoke(this, e);
            if (e.Handled) return;
            if (step > 0 && i == Pages.Count - 1) { var fe = new CancelEventArgs(); FinishClick?.Invoke(this, fe); if (!fe.Cancel) CloseForm(DialogResult.OK); return; }
            int j = i + step;
            if (j >= 0 && j < Pages.Count) Show(Pages[j], step > 0 ? Direction.Forward : Direction.Backward);
        }

        /// <summary>Finish closes the wizard's form with OK, Cancel with Cancel (a modal form closes by its DialogResult).</summary>
        void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form == null) return;
            form.DialogResult = result;
            if (!form.Modal) form.Close();
        }

        void Show(BaseWizardPage page, Direction direction)
        {
            if (page == null) return;
            BaseWizardPage old = selected;
            if (old != null && old != page)
            {
                var changing = new WizardPageChangingEventArgs(old, page, direction);
                SelectedPageChanging?.Invoke(this, changing);
                if (changing.Cancel) return;
                page = changing.Page;
            }
            selected = page;
            foreach (BaseWizardPage p in Pages) { p.Dock = DockStyle.Fill; p.Visible = p == page; if (p.Parent != this) Controls.Add(p); }
            page.BringToFront();
            back.Enabled = Pages.IndexOf(page) > 0 && page.AllowBack;
            next.Text = Pages.IndexOf(page) == Pages.Count - 1 ? "Finish" : "Next >";
            next.Enabled = page.AllowNext;
            if (old != page) SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(old, page, direction));
        }

        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event WizardPageChangedEventHandler SelectedPageChanged;
        public event WizardCommandButtonClickEventHandler NextClick;
        public event WizardCommandButtonClickEventHandler PrevClick;
        public event CancelEventHandler FinishClick;
        public event CancelEventHandler CancelClick;
    }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>A caption, a description and a marquee bar.</summary>
    public class ProgressPanel : Panel
    {
        readonly Label caption = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
        readonly Label description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };

        public ProgressPanel()
        {
            Controls.Add(new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 12 });
            Controls.Add(description);
            Controls.Add(caption);
            AppearanceCaption.Changed += (s, e) => AppearanceCaption.ApplyTo(caption);
            AppearanceDescription.Changed += (s, e) => AppearanceDescription.ApplyTo(description);
        }

        public string Caption { get => caption.Text; set => caption.Text = value; }
        public string Description { get => description.Text; set => description.Text = value; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
        public int BarAnimationElementThickness { get; set; }
    }

    /// <summary>The form shown while a job runs.</summary>
    public class WaitForm : XtraEditors.XtraForm
    {
        public virtual void SetCaption(string caption) => Text = caption;
        public virtual void SetDescription(string description) { }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>A splash form shown while a program starts.</summary>
    public class SplashScreen : XtraEditors.XtraForm
    {
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }

    /// <summary>Shows a wait or splash form on its own UI thread.</summary>
    public class SplashScreenManager : Component
    {
        static Form shown;

        public static SplashScreenManager Default { get; private set; }

        public SplashScreenManager() { }
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut) { ParentForm = parentForm; SplashFormType = splashFormType; }

        public Form ParentForm { get; set; }
        public Type SplashFormType { get; set; }

        public static void ShowForm(Form parentForm, Type formType) => ShowForm(parentForm, formType, false, false, false);

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (shown != null) { if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("Splash form already shown"); return; }
            Default = new SplashScreenManager(parentForm, formType, useFadeIn, useFadeOut);
            shown = (Form)Activator.CreateInstance(formType);
            shown.StartPosition = parentForm != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            shown.Show(parentForm);
            shown.Refresh();
        }

        public static void CloseForm() => CloseForm(false);

        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            if (shown == null) { if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("No splash form shown"); return; }
            shown.Close();
            shown.Dispose();
            shown = null;
            Default = null;
        }

        public bool IsSplashFormVisible => shown != null && shown.Visible;

        /// <summary>Shows the wait form of this manager.</summary>
        public void ShowWaitForm() { if (shown == null) ShowForm(ParentForm, SplashFormType ?? typeof(XtraWaitForm.WaitForm)); }
        public void CloseWaitForm() => CloseForm(false);

        public void SetWaitFormCaption(string caption) => (shown as XtraWaitForm.WaitForm)?.SetCaption(caption);
        public void SetWaitFormDescription(string description) => (shown as XtraWaitForm.WaitForm)?.SetDescription(description);
        public void SendCommand(Enum cmd, object arg) => (shown as XtraWaitForm.WaitForm)?.ProcessCommand(cmd, arg);
    }
}

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, LargeIconsText, SmallIconsText, LargeIconsList, SmallIconsList, ControlContainer }
    public enum LinkSelectionModeType { None, OneInGroup, OneInControl }

    public class NavBarItem : Component
    {
        public NavBarItem() { }
        public NavBarItem(string caption) { Caption = caption; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        /// <summary>The index of the item's image in the control's SmallImages (used without SmallImage).</summary>
        public int SmallImageIndex { get; set; } = -1;
        /// <summary>false: the control starts no drag of its own (the owner drags what it likes).</summary>
        public bool CanDrag { get; set; } = true;
        public event NavBarLinkEventHandler LinkClicked;
        internal void RaiseLinkClicked(NavBarControl sender, NavBarItemLink link) => LinkClicked?.Invoke(sender, new NavBarLinkEventArgs(link));
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
        public NavBarGroup Group { get; internal set; }
        public string Caption => Item.Caption;
    }

    /// <summary>What lies under a point of a NavBarControl.</summary>
    public class NavBarHitInfo
    {
        public NavBarHitInfo(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
        public bool InLink => Link != null;
    }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarItemLinkCollection : List<NavBarItemLink>
    {
        readonly NavBarGroup group;
        internal NavBarItemLinkCollection(NavBarGroup group) { this.group = group; }
        public new void Add(NavBarItemLink link) { link.Group = group; base.Add(link); group.Control?.Rebuild(); }
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
        public new void AddRange(IEnumerable<NavBarItemLink> links) { foreach (NavBarItemLink l in links) Add(l); }
    }

    public class NavBarGroup : Component
    {
        public NavBarGroup() { ItemLinks = new NavBarItemLinkCollection(this); }
        public NavBarGroup(string caption) : this() { Caption = caption; }
        public NavBarControl Control { get; internal set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Expanded { get; set; } = true;
        public NavBarGroupStyle GroupStyle { get; set; }
        public NavBarItemLinkCollection ItemLinks { get; }
        public int SelectedLinkIndex { get; set; } = -1;
        public bool Visible { get; set; } = true;
    }

    /// <summary>Groups of links, as captions over lists of link labels.</summary>
    public class NavBarControl : FlowLayoutPanel, ISupportInitialize
    {
        public NavBarControl() { FlowDirection = FlowDirection.TopDown; WrapContents = false; AutoScroll = true; Groups = new GroupCollection(this); }

        public class GroupCollection : List<NavBarGroup>
        {
            readonly NavBarControl owner;
            internal GroupCollection(NavBarControl owner) { this.owner = owner; }
            public new void Add(NavBarGroup g) { g.Control = owner; base.Add(g); owner.Rebuild(); }
            public new void AddRange(IEnumerable<NavBarGroup> groups) { foreach (NavBarGroup g in groups) Add(g); }
        }

        public GroupCollection Groups { get; }
        public List<NavBarItem> Items { get; } = new List<NavBarItem>();
        public NavBarGroup ActiveGroup { get; set; }
        public LinkSelectionModeType LinkSelectionMode { get; set; }
        public NavBarItemLink SelectedLink { get; set; }
        public string ContentButtonHint { get; set; }
        public object LargeImages { get; set; }
        public object SmallImages { get; set; }
        public bool StoreDefaultPaintStyleName { get; set; }
        public NavPaneOptions OptionsNavPane { get; } = new NavPaneOptions();

        /// <summary>The navigation pane's options (its width when expanded).</summary>
        public class NavPaneOptions
        {
            public int ExpandedWidth { get; set; }
        }

        public void BeginInit() { }
        public void EndInit() => Rebuild();

        int updating;
        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (updating > 0 && --updating == 0) Rebuild(); }

        /// <summary>The link (a link label) under a point of the control.</summary>
        public NavBarHitInfo CalcHitInfo(Point point)
        {
            Control c = GetChildAtPoint(point);
            return new NavBarHitInfo(c?.Tag as NavBarItemLink);
        }

        internal void Rebuild()
        {
            if (updating > 0) return;
            Controls.Clear();
            foreach (NavBarGroup g in Groups.Where(x => x.Visible))
            {
                Controls.Add(new Label { Text = g.Caption, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                foreach (NavBarItemLink link in g.ItemLinks)
                {
                    Image image = link.Item.SmallImage;
                    if (image == null && SmallImages is DevExpress.Utils.ImageCollection ic && link.Item.SmallImageIndex >= 0 && link.Item.SmallImageIndex < ic.Images.Count) image = ic.Images[link.Item.SmallImageIndex];
                    var l = new LinkLabel { Text = link.Caption, AutoSize = true, Tag = link, Image = image, ImageAlign = ContentAlignment.MiddleLeft, Padding = new Padding(image != null ? image.Width + 2 : 0, 0, 0, 0) };
                    // The owner sees the mouse over a link as over the control (to drag the link's item).
                    l.MouseDown += (s, e) => OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + l.Left, e.Y + l.Top, e.Delta));
                    l.MouseMove += (s, e) => OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X + l.Left, e.Y + l.Top, e.Delta));
                    NavBarItemLink target = link;
                    l.LinkClicked += (s, e) => { SelectedLink = target; target.Item.RaiseLinkClicked(this, target); LinkClicked?.Invoke(this, new NavBarLinkEventArgs(target)); };
                    Controls.Add(l);
                }
            }
        }

        public event NavBarLinkEventHandler LinkClicked;
    }
}

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertButtonStyle { Button, CheckButton }
    public enum AlertButtonState { Default, Pushed }
    public enum AlertFormCloseReason { None, UserClosing, TimeUp }
    public enum AlertFormLocation { TopLeft, TopRight, BottomLeft, BottomRight }
    public enum AlertFormShowingEffect { FadeIn, SlideHorizontal, SlideVertical, MoveHorizontal, MoveVertical }
    public enum AlertFormControlBoxPosition { Top, Right }

    public class AlertInfo
    {
        public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
    }

    public class AlertButton
    {
        public AlertButton() { ImageOptions = new AlertButtonImageOptions(this); }
        public string Name { get; set; }
        public string Hint { get; set; }
        public Image Image { get; set; }
        public AlertButtonImageOptions ImageOptions { get; }
        public AlertButtonStyle Style { get; set; }
        public bool Down { get; set; }
        public AlertButtonState State => Down ? AlertButtonState.Pushed : AlertButtonState.Default;
    }

    /// <summary>The images of an alert button: Image is the button's, ImageDown the one while pressed.</summary>
    public class AlertButtonImageOptions
    {
        readonly AlertButton button;
        internal AlertButtonImageOptions(AlertButton button) { this.button = button; }
        public Image Image { get => button.Image; set => button.Image = value; }
        public Image ImageDown { get; set; }
    }

    /// <summary>A small form shown at a corner of the screen, with the control's buttons.</summary>
    public class AlertForm : Form
    {
        internal AlertFormCloseReason CloseReason { get; set; } = AlertFormCloseReason.UserClosing;
        public AlertInfo Info { get; internal set; }
    }

    public class AlertFormEventArgs : EventArgs
    {
        public AlertFormEventArgs(AlertForm form) { AlertForm = form; }
        public AlertForm AlertForm { get; }
        public AlertInfo Info => AlertForm.Info;
        public Point Location { get => AlertForm.Location; set => AlertForm.Location = value; }
    }
    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);

    public class AlertFormClosingEventArgs : AlertFormEventArgs
    {
        public AlertFormClosingEventArgs(AlertForm form, AlertFormCloseReason reason) : base(form) { CloseReason = reason; }
        public AlertFormCloseReason CloseReason { get; }
        public bool Cancel { get; set; }
    }
    public delegate void AlertFormClosingEventHandler(object sender, AlertFormClosingEventArgs e);

    public class AlertButtonClickEventArgs : EventArgs
    {
        public AlertButtonClickEventArgs(AlertButton button, AlertInfo info, AlertForm form) { Button = button; Info = info; AlertForm = form; }
        public AlertButton Button { get; }
        public AlertInfo Info { get; }
        public AlertForm AlertForm { get; }
        public string ButtonName => Button.Name;
    }
    public delegate void AlertButtonClickEventHandler(object sender, AlertButtonClickEventArgs e);

    public class AlertButtonDownChangedEventArgs : AlertButtonClickEventArgs
    {
        public AlertButtonDownChangedEventArgs(AlertButton button, AlertInfo info, AlertForm form) : base(button, info, form) { }
        public bool Down => Button.Down;
    }
    public delegate void AlertButtonDownChangedEventHandler(object sender, AlertButtonDownChangedEventArgs e);

    /// <summary>Shows alert forms with a caption, a text and buttons; closes them after AutoFormDelay.</summary>
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }

        public List<AlertButton> Buttons { get; } = new List<AlertButton>();
        public List<AlertForm> AlertFormList { get; } = new List<AlertForm>();
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowPinButton { get; set; } = true;
        public int AutoFormDelay { get; set; } = 7000;
        public AlertFormLocation FormLocation { get; set; } = AlertFormLocation.BottomRight;
        public AlertFormShowingEffect FormShowingEffect { get; set; }
        public AlertFormControlBoxPosition ControlBoxPosition { get; set; }

        public void Show(Form owner, string caption, string text) => Show(owner, new AlertInfo(caption, text));

        public void Show(Form owner, AlertInfo info)
        {
            var form = new AlertForm { Info = info, Text = info.Caption, FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, Size = new Size(320, 120), StartPosition = FormStartPosition.Manual, ControlBox = ShowCloseButton };
            form.Controls.Add(new Label { Text = info.Text, Dock = DockStyle.Fill });
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
            foreach (AlertButton b in Buttons)
            {
                AlertButton button = b;
                Control c = b.Style == AlertButtonStyle.CheckButton ? (Control)new CheckBox { Appearance = Appearance.Button, Checked = b.Down, Text = b.Hint, AutoSize = true } : new Button { Text = b.Hint, AutoSize = true };
                if (c is CheckBox cb) cb.CheckedChanged += (s, e) => { button.Down = cb.Checked; ButtonDownChanged?.Invoke(this, new AlertButtonDownChangedEventArgs(button, info, form)); };
                else c.Click += (s, e) => ButtonClick?.Invoke(this, new AlertButtonClickEventArgs(button, info, form));
                bar.Controls.Add(c);
            }
            form.Controls.Add(bar);
            Rectangle screen = Screen.FromControl((Control)owner ?? form).WorkingArea;
            form.Location = new Point(FormLocation == AlertFormLocation.TopLeft || FormLocation == AlertFormLocation.BottomLeft ? screen.Left : screen.Right - form.Width,
                FormLocation == AlertFormLocation.TopLeft || FormLocation == AlertFormLocation.TopRight ? screen.Top : screen.Bottom - form.Height);
            BeforeFormShow?.Invoke(this, new AlertFormEventArgs(form));
            var timer = new Timer { Interval = Math.Max(AutoFormDelay, 1) };
            timer.Tick += (s, e) => { timer.Stop(); form.CloseReason = AlertFormCloseReason.TimeUp; form.Close(); };
            form.FormClosing += (s, e) =>
            {
                var args = new AlertFormClosingEventArgs(form, form.CloseReason);
                FormClosing?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            form.FormClosed += (s, e) => { timer.Dispose(); AlertFormList.Remove(form); };
            AlertFormList.Add(form);
            form.Show(owner);
            timer.Start();
        }

        public event AlertFormEventHandler BeforeFormShow;
        public event AlertFormClosingEventHandler FormClosing;
        public event AlertButtonClickEventHandler ButtonClick;
        public event AlertButtonDownChangedEventHandler ButtonDownChanged;
    }
}

namespace DevExpress.Skins
{
    public class SkinContainer
    {
        public SkinContainer(string skinName) { SkinName = skinName; }
        public string SkinName { get; }
    }

    public class SkinContainerCollection : List<SkinContainer> { }

    /// <summary>The known skins; WinForms draws one look, so they only name a setting.</summary>
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();
        public SkinContainerCollection Skins { get; } = new SkinContainerCollection { new SkinContainer("DevExpress Style"), new SkinContainer("Office 2019 Colorful"), new SkinContainer("Basic") };
        public static void EnableFormSkins() { }
    }

    /// <summary>A skin: WinForms draws one look, so its colours are the system colours.</summary>
    public class Skin
    {
        public System.Drawing.Color GetSystemColor(System.Drawing.Color color) => color;
    }

    /// <summary>The skins of the common controls.</summary>
    public static class CommonSkins
    {
        public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) => new Skin();
    }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Mask
{
    /// <summary>The mask manager for regular-expression masks (named in mask settings).</summary>
    public class RegExpMaskManager { }
}
