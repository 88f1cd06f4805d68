/*
 * Edits an ordered list of animation frame images in a dialog. The view model is built from an
 * AnimatedControllerImageInfoList whose entries start without images. Commands bound to the dialog
 * add images from files, with every frame of a GIF becoming its own item, and can replace one
 * item's image, remove the selected items, or move one item up or down. After each reorder or
 * removal the 1-based Position values are renumbered. Each newly loaded image gets a negative
 * temporary id from a decreasing counter, and an image brush is registered under that id's string
 * in the shared brush dictionary; CopyData turns the items back into an info list in their current
 * order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using Sydefen.Definitions;
using Sydefen.Definitions.AnimatedController;
using Sydefen.Editors.BrushEditor.ImageBrush;
using Sydefen.Utils.Graphic;
using Sydefen.Utils.WpfUtils;
using Image = System.Drawing.Image;

namespace Sydefen.Editors.AnimatedController
{
    /// <summary>
    /// Interaktionslogik für AnimatedControllerEditor.xaml
    /// </summary>
    
    public partial class AnimatedControllerEditor : DXDialog
    {
        public AnimatedControllerEditor()
        {
            InitializeComponent();
        }

        private void OptimizePicture_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Only the caption changes here; this handler does not touch the OptimizeFlag that the
            // view model reads.
            BarCheckItem optimize = e.Item as BarCheckItem;
            if (optimize.IsChecked.Value)
                optimize.Content = "Do Optimize";
            else
                optimize.Content = "Don't Optimize";
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Copies the list box's current multi-selection into the view model, where
                // RemoveItem reads it; the single SelectedItem that enables and disables the
                // commands is not set here.
                System.Collections.IList selItems = (sender as ListBox).SelectedItems;
                AnimatedControllerEditorViewModel viewModel = DataContext as AnimatedControllerEditorViewModel;
                if (viewModel != null)
                {
                    // The cast throws if any selected entry is not an
                    // AnimatedControllerEditorItem; the exception is caught below and only traced,
                    // so the previous selection list stays in place.
                    viewModel.SelectedItems = selItems.Cast<AnimatedControllerEditorItem>().ToList();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }

    /// <summary>
    /// View Model Object
    /// </summary>
    public class AnimatedControllerEditorItem : NotificationObject
    {
        private int _Position;
        private Image _Image;
        /// <summary>
        /// Loaded entries keep their database id, while images added in the dialog get negative
        /// temporary ids counted down from -1.
        /// </summary>
        private Int64 _DbId = -1;
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="position"></param>
        /// <param name="image"></param>
        public AnimatedControllerEditorItem(Int64 DbId, int position, Image image)
        {
            Position = position;
            Image = image;
            this.DbId = DbId;
        }

        /// <summary>
        /// A plain property with no change notification; Refresh raises DbId by name after
        /// SetItemImage assigns a new id.
        /// </summary>
        public Int64 DbId
        {
            get { return _DbId; }
            set { this._DbId = value; }
        }
        /// <summary>
        /// Die Position
        /// </summary>
        public int Position
        {
            get { return _Position; }
            set { _Position = value; RaisePropertyChanged(() => Position); }
        }
        /// <summary>
        /// Die Grafik
        /// </summary>
        public Image Image
        {
            get { return _Image; }
            set { _Image = value; RaisePropertyChanged(() => Image); }
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public void Refresh()
        {
            // Raises a notification for "." and then for DbId, which is the one property whose
            // setter notifies nothing.
            this.RaisePropertyChanged(".");
            this.RaisePropertyChanged("DbId");
        }
    }
    /// <summary>
    /// The dialog binds to this view model, which holds the item collection, both selection forms
    /// and the five commands.
    /// </summary>
    internal class AnimatedControllerEditorViewModel : NotificationObject
    {
        /// <summary>
        /// An ObservableCollection, so adds, removes and moves reach the bound list. Initialize
        /// fills it before the commands exist.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<AnimatedControllerEditorItem> _Items = new System.Collections.ObjectModel.ObservableCollection<AnimatedControllerEditorItem>();
        private AnimatedControllerEditorItem _SelectedItem;
        private List<AnimatedControllerEditorItem> _SelectedItems;
        private readonly DelegateCommand<object> _AddItemCommand;
        private readonly DelegateCommand<object> _RemoveItemCommand;
        private readonly DelegateCommand<object> _SetItemImageCommand;
        private readonly DelegateCommand<object> _MoveUpItemCommand;
        private readonly DelegateCommand<object> _MoveDownItemCommand;
        /// <summary>
        /// When true, brushes for new images are built at the page size; otherwise they are built
        /// with -1 for both sides.
        /// </summary>
        private bool _OptimizeFlag = true;
        /// <summary>
        /// The page size passed to the constructor, which is -1 when the caller gives none.
        /// </summary>
        private int _PageWidth = -1;
        private int _PageHeight = -1;

        /// <summary>
        /// Selected item
        /// </summary>
        public AnimatedControllerEditorItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                // Only an actual change re-queries the four selection-dependent commands, so the
                // Remove, Set Image and Move buttons follow the selection.
                if (_SelectedItem != value)
                {
                    _SelectedItem = value;
                    RaisePropertyChanged(() => SelectedItem);
                    _RemoveItemCommand.RaiseCanExecuteChanged();
                    _SetItemImageCommand.RaiseCanExecuteChanged();
                    _MoveUpItemCommand.RaiseCanExecuteChanged();
                    _MoveDownItemCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Write-only. The code-behind assigns a fresh list on every selection change, and
        /// RemoveItem reads it.
        /// </summary>
        public List<AnimatedControllerEditorItem> SelectedItems
        {
            set { this._SelectedItems = value; }
        }

        /// <summary>
        /// Available items
        /// </summary>
        public IEnumerable<AnimatedControllerEditorItem> Items
        {
            get { return _Items; }
        }


        /// <summary>
        /// Add new item
        /// </summary>
        public System.Windows.Input.ICommand AddItemCommand
        {
            get { return _AddItemCommand; }
        }


        /// <summary>
        /// Remove selected item
        /// </summary>
        public System.Windows.Input.ICommand RemoveItemCommand
        {
            get { return _RemoveItemCommand; }
        }


        /// <summary>
        /// Set image for selected item
        /// </summary>
        public System.Windows.Input.ICommand SetItemImageCommand
        {
            get { return _SetItemImageCommand; }
        }


        /// <summary>
        /// Move up item
        /// </summary>
        public System.Windows.Input.ICommand MoveUpItemCommand
        {
            get { return _MoveUpItemCommand; }
        }


        /// <summary>
        /// Move down item
        /// </summary>
        public System.Windows.Input.ICommand MoveDownItemCommand
        {
            get { return _MoveDownItemCommand; }
        }

        /// <summary>
        /// Flag für die Optimierung
        /// </summary>
        public bool OptimizeFlag
        {
            get { return _OptimizeFlag; }
            set
            {
                _OptimizeFlag = value;
                this.RaisePropertyChanged("OptimizeFlag");
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="list"></param>
        public void Initialize(AnimatedControllerImageInfoList list)
        {
            // A null list leaves the collection empty.
            if (list == null)
                return;

            foreach (var item in list)
            {
                // Loaded entries keep their database id and position but carry a null image until
                // SetItemImage assigns one.
                this._Items.Add(new AnimatedControllerEditorItem(item.DatabaseId, item.Position, null));
            }
            return;
        }

        public AnimatedControllerEditorViewModel(AnimatedControllerImageInfoList list, int Width = -1, int Height = -1)
        {
            // Initialize runs before the commands are created, so it must not call anything that
            // raises CanExecuteChanged, because the command fields are still null at that point.
            Initialize(list);
            this._PageWidth = Width;
            this._PageHeight = Height;
            this._AddItemCommand = new DelegateCommand<object>(s => this.AddItem(s));
            this._RemoveItemCommand = new DelegateCommand<object>(s => this.RemoveItem(s), p => this.SelectedItem != null);
            this._SetItemImageCommand = new DelegateCommand<object>(s => this.SetItemImage(s), p => this.SelectedItem != null);
            // Move up is enabled unless the selection is first, and move down unless it is last.
            // With three items, index 0 disables up and index 2 disables down.
            this._MoveUpItemCommand = new DelegateCommand<object>(s => this.MoveUpItem(s), p => this.SelectedItem != null && this._Items.IndexOf(SelectedItem) != 0);
            this._MoveDownItemCommand = new DelegateCommand<object>(s => this.ModeDownItem(s), p => this.SelectedItem != null && (this._Items.IndexOf(SelectedItem) != this._Items.Count - 1));
        }

        /// <summary>
        /// List für Temporäre DbKeys
        /// </summary>
        public List<Int64> tmpIDList = new List<long>();

        private void UpdateItemsPositionValues()
        {
            // Renumbers every item to its 1-based index so positions stay contiguous. For example,
            // moving C up in A,B,C gives A,C,B with positions 1,2,3. The commands are re-queried
            // because the selected item may now be first or last.
            int count = _Items.Count;
            for (int i = 0; i < count; i++)
            {
                _Items[i].Position = i + 1;
            }
            _RemoveItemCommand.RaiseCanExecuteChanged();
            _SetItemImageCommand.RaiseCanExecuteChanged();
            _MoveUpItemCommand.RaiseCanExecuteChanged();
            _MoveDownItemCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Copy Data
        /// </summary>
        /// <returns></returns>
        public AnimatedControllerImageInfoList CopyData()
        {
            // Builds a new list in the collection's current order. New items carry their negative
            // temporary id, and loaded items never given an image carry a null Image.
            AnimatedControllerImageInfoList result = new AnimatedControllerImageInfoList();
            foreach (var item in _Items)
            {
                result.Add(new AnimatedControllerImageInfo() { DatabaseId = item.DbId, Position = item.Position, Image = item.Image });
            }
            return result;
        }

        /// <summary>
        /// Get images from Gif-File
        /// </summary>
        /// <param name="gifImage"></param>
        /// <returns></returns>
        public static IEnumerable<Image> GetImages(Image gifImage)
        {
            // Because this is an iterator, the busy cursor shows only while a caller enumerates.
            // It is released when enumeration ends or the enumerator is disposed, as
            // FirstOrDefault does after the first frame.
            using (new BusyCursorHelper())
            {
                // Frames are counted along the first frame dimension the image reports.
                var dimension = new System.Drawing.Imaging.FrameDimension(gifImage.FrameDimensionsList[0]);

                var frameCount = gifImage.GetFrameCount(dimension);
                for (var index = 0; index < frameCount; index++)
                {
                    gifImage.SelectActiveFrame(dimension, index);
                    // Selecting a frame changes the source image itself, so each frame is cloned
                    // to keep it after the next frame is selected.
                    yield return (Image)gifImage.Clone();
                }
            }
        }

        /// <summary>
        /// Decremented before each use, so the first new image gets -1, the next -2, and so on for
        /// the life of this view model.
        /// </summary>
        private Int64 tmpID = 0;

        private void AddItem(object parameter)
        {
            try
            {
                ChooseImageDialog chooseImage = new ChooseImageDialog(null, null, true)
                { UserFilter = "Image Files (*.jpg;*.jpe;*.jpeg;*.png;*.gif)|*.jpg;*.jpe;*.jpeg;*.png;*.gif|" + "JPEG (*.jpg;*.jpe;*.jpeg)|*.jpg;*.jpe;*.jpeg|" + "PNG (*.png)|*.png|" + "GIF (*.gif)|*.gif|" + "All files (*.*)|*.*" };
                if (chooseImage.ShowDialog().Value)
                {
                    // New items are appended after the existing ones: with 3 items already
                    // present, the first new image gets position 4.
                    int position = _Items.Count();
                    // The extension test ignores case, so .GIF also counts. The GIF branch reads
                    // only the path in the text box and returns after adding all its frames.
                    if (string.Equals(System.IO.Path.GetExtension(chooseImage.txtPath.Text), ".gif", StringComparison.OrdinalIgnoreCase))
                    {
                        var images = GetImages(Image.FromFile(chooseImage.txtPath.Text));
                        foreach (Image img in images)
                        {
                            // Pre-decrement and pre-increment mean the id and position are taken
                            // after changing, so the brush below is registered under the same
                            // tmpID as this item.
                            _Items.Add(new AnimatedControllerEditorItem(--this.tmpID, ++position, img));
                            if (OptimizeFlag)
                                Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add(tmpID.ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, _PageWidth, _PageHeight));
                            else
                                Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add(tmpID.ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, -1, -1));
                            tmpIDList.Add(tmpID);
                        }
                        return;
                    }
                    // A non-GIF choice goes through the dialog's file name list, and a null list
                    // adds nothing.
                    var list = chooseImage.ImageFileNames;
                    if (list == null)
                        return;
                    foreach (var name in list)
                    {
                        var img = Image.FromFile(name);
                        // Any brush already stored under the new key is removed first, so the
                        // dictionary then holds this image's brush under that key.
                        if (Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Contains((--tmpID).ToString()))
                            Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Remove(tmpID.ToString());
                        _Items.Add(new AnimatedControllerEditorItem(tmpID, ++position, img));
                        if (OptimizeFlag)
                            Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add(tmpID.ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, _PageWidth, _PageHeight));
                        else
                            Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add(tmpID.ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, -1, -1));
                        tmpIDList.Add(tmpID);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void RemoveItem(object parameter)
        {
            if (_SelectedItems == null)
                return;
            // Removes each item of the multi-selection and renumbers after each removal. Remove
            // returns false and changes nothing for an item that is no longer in the collection.
            foreach (var item in _SelectedItems)
            {
                _Items.Remove(item);
                UpdateItemsPositionValues();
            }
        }

        private void SetItemImage(object parameter)
        {
            if (SelectedItem == null)
                return;
            ChooseImageDialog chooseImage = new ChooseImageDialog(null, null, true)
            { UserFilter = "Image Files (*.jpg;*.jpe;*.jpeg;*.png;*.gif)|*.jpg;*.jpe;*.jpeg;*.png;*.gif|" + "JPEG (*.jpg;*.jpe;*.jpeg)|*.jpg;*.jpe;*.jpeg|" + "PNG (*.png)|*.png|" + "GIF (*.gif)|*.gif|" + "All files (*.*)|*.*" };
            if (chooseImage.ShowDialog().Value)
            {
                if (string.Equals(System.IO.Path.GetExtension(chooseImage.txtPath.Text), ".gif", StringComparison.OrdinalIgnoreCase))
                {
                    // For a GIF, only its first frame becomes the item's image.
                    var img = GetImages(Image.FromFile(chooseImage.txtPath.Text)).FirstOrDefault();
                    SelectedItem.Image = img;
                    if (OptimizeFlag)
                        Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add((--tmpID).ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, _PageWidth, _PageHeight));
                    else
                        Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add((--tmpID).ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, -1, -1));
                    // The item takes the new temporary id, so its DbId now names the brush just
                    // registered instead of its previous id.
                    SelectedItem.DbId = this.tmpID;
                }
                else
                {
                    var img = Image.FromFile(chooseImage.txtPath.Text);
                    _SelectedItem.Image = img;
                    if (OptimizeFlag)
                        Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add((--tmpID).ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, _PageWidth, _PageHeight));
                    else
                        Sydefen.Utils.WpfUtils.BrushDictSingleton.Singleton.DefaultDict.Add((--tmpID).ToString(), ImageFormatConverters.DrawingImageToImageBrush(img, -1, -1));
                    SelectedItem.DbId = this.tmpID;
                }
                // Needed because the DbId setter raises no change notification.
                SelectedItem.Refresh();
            }
        }

        private void MoveUpItem(object parameter)
        {
            if (SelectedItem == null)
                return;
            int index = _Items.IndexOf(SelectedItem);
            // The command's CanExecute keeps the selection off the first slot, so index - 1 is a
            // valid target.
            _Items.Move(index, index - 1);
            UpdateItemsPositionValues();
        }

        private void ModeDownItem(object parameter)
        {
            if (SelectedItem == null)
                return;
            int index = _Items.IndexOf(SelectedItem);
            // The command's CanExecute keeps the selection off the last slot, so index + 1 is a
            // valid target.
            _Items.Move(index, index + 1);
            UpdateItemsPositionValues();
        }
    }
}
