using System;
using System.Windows.Media;
using Sydefen.Utils.MediaManager;
using Sydefen.Definitions.MediaManager;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
namespace Sydefen.Editors.BackgroundMediaData;

public partial class BackgroundMediaEditorUserControl : XtraUserControl, IBackgroundMediaEditor
{
    /// <summary>
    /// Holds the brush the editor currently reports. Null means the "no fill" tab is chosen, and
    /// GetBackgroundMediaData then returns null.
    /// </summary>
    private Brush? _CurrentBrush = null;

    // Entweder im Designer/Konstruktor oder in Dispose() explizit händisch freigeben:
    private Editor.WpfControls.ColorPicker.IColorPickerControl _ColorPickerControl;
    private Editor.WpfControls.ColorGradient.IColorGradientControl _ColorGradientControl;
    private Editor.WpfControls.ImageBrushCntrl.IImageBrushControl _ImageBrushControl;

    private Utils.ColorPipetteHelper.ColorPipetteHelper _ColorPipetteHelper = new Utils.ColorPipetteHelper.ColorPipetteHelper();
    private GlobalMediaManager? _GlobalMediaManager;

    public event BackgroundMediaDelegate? OnBackgroundMediaDataChanged;

    // Ergebnis zwischenspeichern
    private Brush _SydefenBackgroundMediaData = null;

    public DevExpress.XtraEditors.PopupContainerEdit? OwnerEdit = null;

    /// <summary>
    /// Während der Initialisierung werden die Controls mit Werten belegt, diese lösen Ereignisse aus, die bis zur Änderung der Vaiable _Initializing
    /// die Ereignisse unterdrücken werden.
    /// </summary>
    private bool _Initializing = false;
    /// <summary>
    /// wird eine nachricht vom ColorPipette empfangen wird versucht die Farbe in dwr colorgradienten zu ändern. Jede Änderung löst eine Änderung der Farbe
    /// im Gradienten aus. Eine Flasg ob es aus dem ColorPipette oder einem Click kommt, gibt es nicht. 
    /// Diese Information wird benötigt um nach Änderung der Gradienten die Farbe  von Colorpippette  auch im Gradienten zu setzen.
    /// Dazu wird die Change-Nachricht im Lockzustaqnd ignoriert
    /// </summary>
    private bool _LockUpdateSolidColorForCurrentPointer = false;
    /// <summary>
    /// Einstellung des Colorpickerclontrols löst ein änderungsereigniss aus, und setzt wiede des Ereignis für das Colordialog auf
    /// dieses soll aber nicht verarbeitet sondern ignoriert werden, denn ein eventuell angemelete Colordialog hätte noch nicht 
    /// geschlossen sein können und wenn das colordialog geschlossen wird, wird der Colordialog abgefragt udn damit der Wert überschrieben, der  
    /// im nachgang zwar ignoriert worden wäre aber schon geschrieben wurde.
    /// </summary>
    private bool _LockUpdateSolidColorForColorPickerControl = false;

    public BackgroundMediaEditorUserControl()
    {
        InitializeComponent();

        // The hosted WPF children come from the designer, so these casts depend on each
        // ElementHost.Child there implementing the matching interface.
        _ColorPickerControl = (Editor.WpfControls.ColorPicker.IColorPickerControl)ehColorColorPickerControl.Child;
        _ColorGradientControl = (Editor.WpfControls.ColorGradient.IColorGradientControl)ehColorGradientControl.Child;
        _ImageBrushControl = (Editor.WpfControls.ImageBrushCntrl.IImageBrushControl)ehImageBrushControl.Child;

        _ColorPipetteHelper.OnColorChanged += _ColorPipetteHelper_OnColorChanged;

        _ColorPickerControl.OnSolidColorBrushDataChanged += _ColorPickerControl_OnSolidColorBrushDataChanged;

        _ColorGradientControl.OnPointerSolidColorDataChanged += _ColorGradientControl_OnPointerSolidColorDataChanged;

        _ColorGradientControl.OnGradientBrushDataChanged += _ColorGradientControl_OnGradientBrushDataChanged;

        _ImageBrushControl.OnImageBrushDataChanged += _ImageBrushControl_OnImageDataChanged;


    }

    /// <summary>
    /// Every change from a child control, a colour dialog, the pipette or a tab switch ends up
    /// here. The stored brush always updates, but listeners are not told while Initialize is
    /// filling the controls.
    /// </summary>
    private void CurrentBrushDataChanged(Brush? brush)
    {
        _CurrentBrush = brush;
        if (!_Initializing)
        {
            OnBackgroundMediaDataChanged?.Invoke(_CurrentBrush);
        }
    }

    private void _ColorGradientControl_OnGradientBrushDataChanged(GradientBrush? gradientBrush)
    {
        CurrentBrushDataChanged(gradientBrush);
        // The image control gets the gradient as its background, so it keeps showing the latest
        // solid or gradient fill.
        _ImageBrushControl.SetImageBackground(gradientBrush);
    }

    private void _ImageBrushControl_OnImageDataChanged(Brush? brush)
    {
        CurrentBrushDataChanged(brush);
    }

    private void _ColorPickerControl_OnSolidColorBrushDataChanged(SolidColorBrush? Data)
    {
        SetbeiSolidColorDialog(Data);

        CurrentBrushDataChanged(Data);
        _ImageBrushControl.SetImageBackground(Data);
    }

    /// <summary>
    /// Setting EditValue on the colour bar item raises beiColorDialoSolidColor_EditValueChanged.
    /// The lock makes that handler skip its work, so the value does not go back into the picker or
    /// get reported a second time. The finally releases the lock even if the conversion throws.
    /// </summary>
    private void SetbeiSolidColorDialog(SolidColorBrush? Data)
    {
        try
        {
            _LockUpdateSolidColorForColorPickerControl = true;
            _ColorPickerControl.SetSolidColorBrush(Data);
            beiColorDialoSolidColor.EditValue = System.Drawing.Color.FromArgb(Data.Color.A, Data.Color.R, Data.Color.G, Data.Color.B);
        }
        finally
        {
            _LockUpdateSolidColorForColorPickerControl = false;
        }
    }

    /// <summary>
    /// The pipette has one handler for both toolbars, so the selected tab decides where the colour
    /// goes. On the image and no-fill tabs the colour is dropped.
    /// </summary>
    private void _ColorPipetteHelper_OnColorChanged(SolidColorBrush? Data)
    {
        if (tabBackgroundMedia.SelectedTabPage.Name == "tabColors")
        {
            SetbeiSolidColorDialog(Data);
            CurrentBrushDataChanged(Data);
        }
        else if (tabBackgroundMedia.SelectedTabPage.Name == "tabGradients")
        {
            // Passing false pushes the colour into the gradient's current pointer. The change that
            // comes back from the gradient control is then handled while the lock is held.
            SetGradinetSolidColorPointerBeiDialog(Data, false);
        }
    }

    /// <summary>
    /// fromControl is true when the colour already came from the gradient control. In that case
    /// only the bar item is updated, so the colour is not written back into the control it came
    /// from.
    /// </summary>
    private void SetGradinetSolidColorPointerBeiDialog(SolidColorBrush? Data, bool fromControl)
    {
        try
        {
            _LockUpdateSolidColorForCurrentPointer = true;
            if (!fromControl)
                _ColorGradientControl.SetSolidColorForCurrentPointer(Data);
            beiColorDialoGradient.EditValue = System.Drawing.Color.FromArgb(Data.Color.A, Data.Color.R, Data.Color.G, Data.Color.B);
        }
        finally
        {
            _LockUpdateSolidColorForCurrentPointer = false;
        }
    }

    private void _ColorGradientControl_OnPointerSolidColorDataChanged(SolidColorBrush? solidColorBrush)
    {
        SetGradinetSolidColorPointerBeiDialog(solidColorBrush, true);
    }

    /// <summary>
    /// Handlers are removed before the hosted WPF controls are disposed, so no event can reach this
    /// control while it is being torn down. The children are disposed whatever the value of
    /// disposing is.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // unregister Events
        _ColorPipetteHelper.OnColorChanged -= _ColorPipetteHelper_OnColorChanged;
        _ColorPickerControl.OnSolidColorBrushDataChanged -= _ColorPickerControl_OnSolidColorBrushDataChanged;
        _ColorGradientControl.OnPointerSolidColorDataChanged -= _ColorGradientControl_OnPointerSolidColorDataChanged;
        _ColorGradientControl.OnGradientBrushDataChanged -= _ColorGradientControl_OnGradientBrushDataChanged;
        _ImageBrushControl.OnImageBrushDataChanged -= _ImageBrushControl_OnImageDataChanged;
        _ColorPickerControl.Dispose();
        _ColorGradientControl.Dispose();
        _ImageBrushControl.Dispose();
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both directions clone, so the caller and this editor never share one Brush instance.
    /// </summary>
    public Brush EditValue
    {
        get
        {
            FillDataFromControl(ref _SydefenBackgroundMediaData);
            return _SydefenBackgroundMediaData?.Clone();
        }

        set
        {
            _SydefenBackgroundMediaData = value.Clone();
            // Initialize reuses the media manager that was stored last. Setting EditValue before
            // Initialize has been called passes a null manager.
            Initialize(_SydefenBackgroundMediaData, _GlobalMediaManager);
        }
    }

    private void FillDataFromControl(ref Brush brush)
    {
        brush = GetBackgroundMediaData();
    }

    /// <summary>
    /// Selects the tab that matches the brush type. The indices follow the designer's page order: 0
    /// images, 1 colours, 2 gradients, 3 no fill. A brush of any other type leaves the tab
    /// selection as it is.
    /// </summary>
    public void Initialize(Brush brush, GlobalMediaManager gmm)
    {
        try
        {
            _Initializing = true;
            _GlobalMediaManager = gmm;
            // The image list has one row per image of the media library.
            lvCustomImages.VirtualListSize = gmm?.GetAllMediaElementsOfTheSameType(typeof(ImageElementInfo)).Count ?? 0;
            _CurrentBrush = brush;
            if (_CurrentBrush == null)
            {
                // The return still runs the finally block, so _Initializing is reset.
                tabBackgroundMedia.SelectedTabPageIndex = 3;
                return;
            }

            if (_CurrentBrush is SolidColorBrush)
            {
                _ColorPickerControl.SetSolidColorBrush(_CurrentBrush as SolidColorBrush);
                _ImageBrushControl.SetImageBackground(_CurrentBrush);
                _ImageBrushControl.SetImageBackground(_ColorGradientControl.GetGradientBrush());
                // This goes through the locked setter, so the colour bar item can be filled
                // without sending the colour back into the picker.
                SetbeiSolidColorDialog(_CurrentBrush as SolidColorBrush);
                tabBackgroundMedia.SelectedTabPageIndex = 1;
            }
            else if (_CurrentBrush is GradientBrush)
            {
                _ColorGradientControl.SetGradientBrush(_CurrentBrush as GradientBrush);
                _ImageBrushControl.SetImageBackground(_CurrentBrush);
                _ImageBrushControl.SetImageBackground(_ColorPickerControl.GetSolidColorBrush());
                tabBackgroundMedia.SelectedTabPageIndex = 2;
            }
            else if (_CurrentBrush is ImageBrush || _CurrentBrush is VisualBrush)
            {
                _ImageBrushControl.SetImageBrush(_CurrentBrush);
                tabBackgroundMedia.SelectedTabPageIndex = 0;
            }
        }
        finally
        {
            _Initializing = false;
        }
    }

    public Brush? GetBackgroundMediaData()
    {
        return _CurrentBrush;
    }

    private void bbiImagesOpenFileDialog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        ShowOpenFileDialog();
    }

    private void bbiColorsColorPicker_ItemPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        _ColorPipetteHelper.Activate();
    }

    private void bbiGradientsColorPicker_ItemPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        _ColorPipetteHelper.Activate();
    }

    private long _Counter = 1;
    /// <summary>
    /// The new element is stored in the shared media manager first, because its returned ID becomes
    /// the list item's tag.
    /// </summary>
    private void bbiAddCustomColor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        SolidColorBrush brush = _ColorPickerControl.GetSolidColorBrush();
        SolidColorBrushElementInfo sceInfo = new SolidColorBrushElementInfo(brush);
        sceInfo.ID = _GlobalMediaManager.AddMediaElement(sceInfo);

        System.Drawing.Image thumbnailImage = sceInfo.GetThumbnail();
        ilColor.Images.Add(thumbnailImage);
        ListViewItem item = new ListViewItem();
        item.Tag = sceInfo.ID;
        item.Text = brush.Color.ToString();
        // The item points at the thumbnail that was just appended, which is the last entry in the
        // image list.
        item.ImageIndex = ilColor.Images.Count - 1;
        lvCustomColors.Items.Add(item);
    }

    private void bbiAddCustomGradient_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        GradientBrush brush = _ColorGradientControl.GetGradientBrush();
        GradientBrushElementInfo gbeInfo = new GradientBrushElementInfo(brush);
        gbeInfo.ID = _GlobalMediaManager.AddMediaElement(gbeInfo);

        System.Drawing.Image thumbnailImage = gbeInfo.GetThumbnail();
        ilGradient.Images.Add(thumbnailImage);
        ListViewItem item = new ListViewItem();
        item.Tag = gbeInfo.ID;
        item.Text = brush.ToString();
        item.ImageIndex = ilGradient.Images.Count - 1;
        lvCustomGradients.Items.Add(item);
    }

    private void ShowOpenFileDialog()
    {
        OpenFileDialog fileDialog = new OpenFileDialog();
        // With several files chosen, each one becomes its own media element with its own ID and
        // list item.
        fileDialog.Multiselect = true;
        fileDialog.DefaultExt = ".png";
        fileDialog.Filter = "Image Files (*.bmp;*.jpg;*.png;*.gif;*.ico;*.dib;*.jpe;*.jpeg;*.tif;*.tiff)|*.bmp;*.jpg;*.png;*.gif;*.ico;*.dib;*.jpe;*.jpeg;*.tif;*.tiff|All files (*.*)|*.*";
        fileDialog.FilterIndex = 1;
        fileDialog.Title = "Add Image";
        if (fileDialog.ShowDialog() == DialogResult.OK)
        {
            foreach (string fileName in fileDialog.FileNames)
            {
                var imageElementInfo = new ImageElementInfo(fileName);
                imageElementInfo.ID = _GlobalMediaManager.AddMediaElement(imageElementInfo);

                System.Drawing.Image thumbnailImage = imageElementInfo.GetThumbnail();
                ilImages.Images.Add(thumbnailImage);
                ListViewItem item = new ListViewItem();
                item.Tag = imageElementInfo.ID;
                item.Text = Path.GetFileName(fileName);
                item.ImageIndex = ilImages.Images.Count - 1;
                lvCustomImages.VirtualListSize++;
            }
        }
        fileDialog.Dispose();
        // hier eingefügt, da der lokale Scope des Openfile schon verlassen wurde wird das Bild erst noch im Speciher gehalten.
        // der Garbage-Collector wird durch einen Aufruf von MaxGeneration aufgerufen. Es wäre einfacher und effektiver den aufruf in die get-Methode des imagePath zu legen
        // denn da wird das Bild beim ersten Zugriff in den Speicher geladen, aber dann bleibt das Bild solange im Speicher bis eine weitere Instanz der dieses Image benutzt
        // erzeug wird und dann im Konstruktor der Aufruf das Garbage-Klectors ausgeführt wird. Wenn das passiert, wird aber erst nach dem Start, des letzten Auuf des
        // Garbage-Collectors das Image im Speicher gehalten.
        // Es ist nicht bekannt wann, nach dem letzten speichern eines Images dies passiert, das macht folgende Zeile:
        GC.Collect(GC.MaxGeneration);
    }

    private void bbiHorizontalGradient_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        _ColorGradientControl.SetHorizontalGradient();
    }

    private void bbiVerticalGradient_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        _ColorGradientControl.SetVerticalGradient();
    }

    private void bbiRadialGradient_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        _ColorGradientControl.SetRadialGradient();
    }

    private void bbiFlipGradient_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        _ColorGradientControl.FlipGradient();
    }

    private void beiColorDialog_EditValueChanged(object sender, EventArgs e)
    {
        if (!_LockUpdateSolidColorForCurrentPointer)
        {
            // EditValue is cast straight to System.Drawing.Color and copied channel by channel,
            // alpha included, into a WPF colour.
            System.Drawing.Color sColor = (System.Drawing.Color)beiColorDialoGradient.EditValue;

            System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(sColor.A, sColor.R, sColor.G, sColor.B);
            _ColorGradientControl.SetSolidColorForCurrentPointer(new System.Windows.Media.SolidColorBrush(color));
        }
    }

    private void beiColorDialoSolidColor_EditValueChanged(object sender, EventArgs e)
    {
        // This is skipped while SetbeiSolidColorDialog is writing the value, so only user edits
        // reach the picker and listeners.
        if (!_LockUpdateSolidColorForColorPickerControl)
        {
            System.Drawing.Color col = (System.Drawing.Color)beiColorDialoSolidColor.EditValue;

            System.Windows.Media.Color colors = System.Windows.Media.Color.FromArgb(col.A, col.R, col.G, col.B);
            var newColor = new System.Windows.Media.SolidColorBrush(colors);
            _ColorPickerControl.SetSolidColorBrush(newColor);
            CurrentBrushDataChanged(newColor);
        }
    }

    /// <summary>
    /// Switching tabs reports that tab's current brush as the result. Choosing the no-fill tab
    /// reports null.
    /// </summary>
    private void tabBackgroundMedia_Selected(object sender, DevExpress.XtraTab.TabPageEventArgs e)
    {
        if (e.Page.Name == "tabNullBrush")
        {
            CurrentBrushDataChanged(null);
        }
        else if (e.Page.Name == "tabImages")
        {
            Brush img = _ImageBrushControl.GetImageBrush();
            // If the image control has no brush yet, nothing is reported and the previous brush
            // stays current.
            if (img != null)
            {
                CurrentBrushDataChanged(img);
            }
        }
        else if (e.Page.Name == "tabColors")
        {
            CurrentBrushDataChanged(_ColorPickerControl.GetSolidColorBrush());
        }
        else if (e.Page.Name == "tabGradients")
        {
            CurrentBrushDataChanged(_ColorGradientControl.GetGradientBrush());
        }
    }

    public event EventHandler? Exit_Ok_Event;
    public event EventHandler? Exit_Cancel_Event;

    private void btnOk_Click(object sender, EventArgs e)
    {
        Exit_Ok_Event?.Invoke(sender, e);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        Exit_Cancel_Event?.Invoke(sender, e);
    }

    private readonly System.Collections.Generic.Dictionary<int, ListViewItem> _VirtualImageItems = new System.Collections.Generic.Dictionary<int, ListViewItem>();

    /// <summary>
    /// The list runs in virtual mode; its size is the library's image count, set in Initialize, and grows as images are added.
    /// A row asked for again gets the item kept for its e.ItemIndex; new rows are handed out in
    /// the order they are first requested. _Counter walks media IDs upward from 1 and
    /// skips IDs whose element is not an image.
    /// </summary>
    private void lvCustomImages_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
    {
        if (_VirtualImageItems.TryGetValue(e.ItemIndex, out ListViewItem? cachedItem))
        {
            e.Item = cachedItem;
            return;
        }
        ImageElementInfo imageInfo = _GlobalMediaManager.GetMediaElementOfID(_Counter) as ImageElementInfo;
        while (imageInfo == null)
        {
            _Counter++;
            imageInfo = _GlobalMediaManager.GetMediaElementOfID(_Counter) as ImageElementInfo;
        }

        if (imageInfo != null)
        {
            System.Drawing.Image thumbnailImage = imageInfo.GetThumbnail();
            ilImages.Images.Add(thumbnailImage);
            ListViewItem item = new ListViewItem();
            item.Tag = imageInfo.ID;
            item.Text = Path.GetFileName(imageInfo.ImagePath);
            item.ImageIndex = ilImages.Images.Count - 1;
            e.Item = item;
            _VirtualImageItems[e.ItemIndex] = item;
            // Moves past the ID just used, so the next request starts at the following ID.
            _Counter++;
        }
    }

}
