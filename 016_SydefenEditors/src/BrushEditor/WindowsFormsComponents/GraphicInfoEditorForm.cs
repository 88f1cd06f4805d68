using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;

namespace Sydefen.Editors.BrushEditor.WindowsFormsComponents
{
    /// <summary>
    /// The brush editor's dialog: hosts the WPF brush editor (CyridorBrushEditor) for a GraphicInfo. Each brush
    /// chosen there is reported with OnDataChanged, OK reports the last one with OnOkPressed and closes with OK.
    /// </summary>
    public class GraphicInfoEditorForm : Form
    {
        public event BrushDelegate OnDataChanged;
        public event BrushDelegate OnOkPressed;

        private readonly CyridorBrushEditor brushEditor;
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "OK", Width = 75 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Width = 75, DialogResult = DialogResult.Cancel };
        private string _PathToImageRoot = string.Empty;
        private string _RelativePathToImage = string.Empty;

        public GraphicInfoEditorForm()
        {
            Text = "Brush";
            ClientSize = new System.Drawing.Size(360, 400);
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;

            brushEditor = new CyridorBrushEditor();
            ElementHost host = new ElementHost { Dock = DockStyle.Fill, Child = brushEditor };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(host);
            Controls.Add(buttons);
            CancelButton = btnCancel;

            brushEditor.OnDataChanged += BrushEditor_OnDataChanged;
            btnOK.Click += BtnOK_Click;
        }

        public string ProjectImageFolder { get; set; } = string.Empty;

        public int ControlHeight { get; set; } = -1;

        public int ControlWidth { get; set; } = -1;

        /// <summary>
        /// The GraphicInfo edited; setting it shows its brush in the editor.
        /// </summary>
        public object EditValue
        {
            get { return _EditValue; }
            set
            {
                _EditValue = value;
                GraphicInfo gi = value as GraphicInfo;
                brushEditor.Initialize(gi != null ? gi.WPFBrush : null, ProjectImageFolder, ControlWidth, ControlHeight);
            }
        }
        private object _EditValue;

        public string GetProjectImageFolder()
        {
            return brushEditor.GetProjectImageFolder();
        }

        private void BrushEditor_OnDataChanged(Brush data, string pathToImageRoot, string relativePathToImage)
        {
            _PathToImageRoot = pathToImageRoot;
            _RelativePathToImage = relativePathToImage;
            try
            {
                if (OnDataChanged != null)
                {
                    OnDataChanged(data, pathToImageRoot, relativePathToImage);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnOkPressed != null)
                {
                    OnOkPressed(brushEditor.GetBrush(), _PathToImageRoot, _RelativePathToImage);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            DialogResult = DialogResult.OK;
        }
    }
}
