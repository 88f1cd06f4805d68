/*
 * Supplies a grid cell editor for GraphicInfo values that shows the current graphic as a zoomed
 * picture and, on mouse down, opens a reusable brush dialog. A brush picked in the dialog is
 * registered with the project media manager, either by reusing a matching stored element or by
 * adding a new one. The resulting GraphicInfo is then written into the active editor or the
 * focused grid cell. DropImage uses the same storage path for an image file. Initialize must run
 * first, because it creates the Editor that the handlers later cast; Dispose detaches those
 * handlers.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.MediaManager;
using Sydefen.Editors.BrushEditor.WindowsFormsComponents;
using Sydefen.Editors.Common;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Graphic;
using Sydefen.Utils.MediaManager;
using Sydefen.Utils.MediaManager.Media;
using Sydefen.Utils.Settings;
using Sydefen.Utils.WpfUtils;
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydefen.Definitions.EditorDescriptorHelper;

namespace Sydefen.Editors.Graphic
{
    public class EditorDescriptorImage : EditorDescriptor
    {
        static EditorDescriptorImage()
        {
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            // Static field initializers run before this static constructor body, so the ref
            // argument below already carries the literal default from the field declaration.
            ResourceManager tmpResMan = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());
            ResXHelper.GetString(tmpResMan, "ELT_EditorDescriptors_EditorDescriptorImage_58_0_kein_bild", ref ELT_EditorDescriptors_EditorDescriptorImage_58_0_kein_bild);
        }

        #region - | protected Methodes | -

        protected override void Initialize(Type AType, Object value, Object data)
        {
            base.Initialize(AType, value, data);

            try
            {
                ImmediateChange = true;
                RepositoryItemSydefenPictureEdit sydefenBildRI = new RepositoryItemSydefenPictureEdit();
                sydefenBildRI.PictureStoreMode = PictureStoreMode.Image;
                sydefenBildRI.NullText = ELT_EditorDescriptors_EditorDescriptorImage_58_0_kein_bild;
                sydefenBildRI.SizeMode = PictureSizeMode.Zoom;
                sydefenBildRI.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                sydefenBildRI.AutoHeight = true;

                if (value != null)
                {
                    // A value that is not ICloneable makes this line throw; the catch below logs
                    // it, and Editor is then left unassigned.
                    GraphicInfo tmp = (value as ICloneable).Clone() as GraphicInfo;

                    if (tmp != null)
                    {
                        // The displayed brush is not taken from the value itself but is looked up
                        // by ID in the shared default dictionary; an entry that is not a Brush
                        // yields null.
                        tmp.WPFBrush = BrushDictSingleton.Singleton.DefaultDict[tmp.ID.ToString()] as Brush;
                        sydefenBildRI.InitialValue = tmp;
                        // The fixed height applies only when an initial graphic exists; otherwise
                        // AutoHeight alone decides.
                        sydefenBildRI.CustomHeight = 32;
                    }
                }

                sydefenBildRI.MouseDown += mouseDown;

                Editor = sydefenBildRI;

                CreateMultipleTimes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region - | Events | -

        private void mouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // The dialog is created once, on the first click, and reused afterwards, so its
                // handlers are attached only here and never piled up on later clicks.
                if (valueEditorControl == null)
                {
                    valueEditorControl = new GraphicInfoEditorForm();
                    valueEditorControl.OnDataChanged += valueEditorControl_OnDataChanged;
                    valueEditorControl.OnOkPressed += valueEditorControl_OnOkPressed;
                }

                // Position, image folder and size are refreshed on every click, because the grid
                // cell or helper settings may have changed since the last opening.
                valueEditorControl.Location = CoordinateUtils.GetPopupLocationInGrid(EditorContainer, valueEditorControl);
                valueEditorControl.ProjectImageFolder = ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.ProjectImageFolder;
                valueEditorControl.ControlHeight = ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).Heigth;
                valueEditorControl.ControlWidth = ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).Width;

                // The brush is looked up again before showing, so the dialog receives the current
                // dictionary brush for the stored ID.
                GraphicInfo gi = ((RepositoryItemSydefenPictureEdit)Editor).InitialValue as GraphicInfo;

                if (gi != null)
                {
                    gi.WPFBrush = BrushDictSingleton.Singleton.DefaultDict[gi.ID.ToString()] as Brush;
                }

                valueEditorControl.EditValue = ((RepositoryItemSydefenPictureEdit)Editor).InitialValue;

                if (EditorConfigSettingsManager.Singleton.GetBrushEditorCenterFlag())
                {
                    valueEditorControl.StartPosition = FormStartPosition.CenterParent;
                }

                // Only on OK is the folder chosen in the dialog copied back to the project media
                // manager; Cancel leaves it unchanged.
                if (valueEditorControl.ShowDialog(EditorContainer) == DialogResult.OK)
                {
                    ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.ProjectImageFolder = valueEditorControl.GetProjectImageFolder();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void valueEditorControl_OnDataChanged(Brush Data, string pathToImageRoot, string relativePathToImage)
        {
            try
            {
                // Changes raised while the dialog is hidden are ignored; a null dialog does not
                // stop processing.
                if ((valueEditorControl != null) && (!valueEditorControl.Visible))
                {
                    return;
                }

                // The new element is checked against the media library: for a found ID (not -1),
                // the temporary element is disposed and the stored one is used; otherwise the
                // temporary element is added and kept. Either way, gi gets an ID that exists in
                // the library.
                BrushElement tmp = BrushElement.Create(Data);
                long id = ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.GetMediaElementID(tmp);

                if (id != -1)
                {
                    tmp.Dispose();
                    tmp = (BrushElement)((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.GetMediaElementFromID(id);
                }
                else
                {
                    ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.AddMediaElement(tmp);
                }

                GraphicInfo gi = new GraphicInfo();
                gi.ID = tmp.ID;
                gi.WPFBrush = tmp.WPFBrush;

                // With an open in-place editor, the value goes through that editor; without one,
                // it is written straight into the focused row and record of the grid.
                if (EditorContainer.ActiveEditor != null)
                {
                    EditorContainer.ActiveEditor.EditValue = gi;
                    ((RepositoryItemSydefenPictureEdit)Editor).InitialValue = gi;

                    // A VisualBrush is not posted here; it stays pending in the editor until OK,
                    // where valueEditorControl_OnOkPressed calls PostEditor.
                    if ((EditorContainer != null) && !(Data is VisualBrush))
                    {
                        EditorContainer.PostEditor();
                    }
                }
                else
                {
                    // If the container is not a VGridControl, innerGrid is null, the next line
                    // throws, and the catch logs a warning.
                    VGridControl innerGrid = EditorContainer as VGridControl;
                    innerGrid.SetCellValue(innerGrid.FocusedRow, innerGrid.FocusedRecord, gi);
                    ((RepositoryItemSydefenPictureEdit)Editor).InitialValue = gi;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Has the same reuse-or-add logic as valueEditorControl_OnDataChanged, but only updates
        /// InitialValue and returns the GraphicInfo, or null if any step threw.
        /// </summary>
        private GraphicInfo StoreDataInMediaLibrary(Brush Data)
        {
            GraphicInfo tmpGI = null;

            try
            {
                BrushElement tmp = BrushElement.Create(Data);
                long id = ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.GetMediaElementID(tmp);

                if (id != -1)
                {
                    tmp.Dispose();
                    tmp = (BrushElement)((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.GetMediaElementFromID(id);
                }
                else
                {
                    ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.AddMediaElement(tmp);
                }

                tmpGI = new GraphicInfo();
                tmpGI.ID = tmp.ID;
                tmpGI.WPFBrush = tmp.WPFBrush;

                (this.Editor as RepositoryItemSydefenPictureEdit).InitialValue = tmpGI;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return tmpGI;
        }

        private void valueEditorControl_OnOkPressed(Brush Data, string pathToImageRoot, string relativePathToImage)
        {
            try
            {
                EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Turns an image file into a stored visual brush and returns its GraphicInfo, or null when
        /// loading or storing fails.
        /// </summary>
        public GraphicInfo DropImage(string FilePath)
        {
            GraphicInfo tmpGI = null;

            try
            {
                BitmapImage bmp = Sydefen.Editors.BrushEditor.Utils.Utils.GetBitmapImageByMemoryStream(FilePath, -1, -1);

                // A full collection with pending finalizers runs right after loading the bitmap,
                // before the brush is built.
                GC.Collect(GC.MaxGeneration);
                GC.WaitForPendingFinalizers();
                GC.Collect(GC.MaxGeneration);

                SydefenVisualBrushBuilder visualBrush = new SydefenVisualBrushBuilder();
                visualBrush.AddBitmap(bmp, -1, -1);
                // The stretch argument is passed through unchanged to the builder.
                visualBrush.SetStretch("System.Windows.Controls.ComboBoxItem: Uniform");

                tmpGI = StoreDataInMediaLibrary(visualBrush.GetBrush());
                string projectImgFolder = ((IGraphicManagerEditorDescriptorHelper)_EditorHelper).ProjectMediaManager.ProjectImageFolder;

                // Files outside the project image folder are copied in under the same file name.
                // The copy does not overwrite, so an existing file makes it throw; the catch then
                // logs the error, and the GraphicInfo already built is still returned.
                if (Path.GetDirectoryName(FilePath).Equals(projectImgFolder) == false)
                {
                    string fileName = Path.GetFileName(FilePath);
                    string filePath = Path.Combine(projectImgFolder, fileName);
                    File.Copy(FilePath, filePath);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return tmpGI;
        }
        #endregion

        /// <summary>
        /// Handlers are removed before the dialog is disposed, and the field is cleared so that a
        /// later mouse-down would build a new dialog.
        /// </summary>
        public override void Dispose()
        {
            if (this.Editor != null)
            {
                this.Editor.MouseDown -= mouseDown;
            }

            if (valueEditorControl != null)
            {
                valueEditorControl.OnDataChanged -= valueEditorControl_OnDataChanged;
                valueEditorControl.OnOkPressed -= valueEditorControl_OnOkPressed;
                valueEditorControl.Dispose();
                valueEditorControl = null;
            }

            base.Dispose();
        }

        #region Resource-Strings

        /// <summary>
        /// Fallback null text shown for an empty cell; it is replaced by the resource string when
        /// the lookup in InitStaticStrings supplies one.
        /// </summary>
        private static string ELT_EditorDescriptors_EditorDescriptorImage_58_0_kein_bild = "(kein Bild)";

        #endregion

        /// <summary>
        /// Holds the single dialog shared by all clicks on this descriptor; it is null until the
        /// first mouse-down and again after Dispose.
        /// </summary>
        private GraphicInfoEditorForm valueEditorControl = null;
    }
}
