using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    /// <summary>
    /// Popup panel of GnuplotConfigurationEditorDescriptor: the diagrams' colours (chosen in a
    /// colour dialog), resolution and axis labels. Edits a copy; OK hands it to the owner edit,
    /// Cancel leaves the owner's value as it was.
    /// </summary>
    public class GnuplotConfigurationUC : UserControl
    {
        private GnuplotConfiguration Config = new GnuplotConfiguration();

        /// <summary>
        /// Must be set before OK or Cancel is clicked; both handlers dereference it.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        private readonly Button button_ForeColor = new Button();
        private readonly Button button_BackColor = new Button();
        private readonly Button button_GraphColor = new Button();
        private readonly NumericUpDown numeric_ResX = new NumericUpDown { Minimum = 100, Maximum = 10000 };
        private readonly NumericUpDown numeric_ResY = new NumericUpDown { Minimum = 100, Maximum = 10000 };
        private readonly TextBox textBox_XLabelDay = new TextBox();
        private readonly TextBox textBox_XLabelMonth = new TextBox();
        private readonly TextBox textBox_YLabel = new TextBox();

        public GnuplotConfigurationUC()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            AddRow(table, "Text colour", button_ForeColor);
            AddRow(table, "Background colour", button_BackColor);
            AddRow(table, "Graph colour", button_GraphColor);
            AddRow(table, "Resolution X", numeric_ResX);
            AddRow(table, "Resolution Y", numeric_ResY);
            AddRow(table, "X label (day)", textBox_XLabelDay);
            AddRow(table, "X label (month)", textBox_XLabelMonth);
            AddRow(table, "Y label", textBox_YLabel);
            Button button_OK = new Button { Text = "OK" };
            Button button_Cancel = new Button { Text = "Cancel" };
            button_OK.Click += button_OK_Click;
            button_Cancel.Click += button_Cancel_Click;
            table.Controls.Add(button_OK);
            table.Controls.Add(button_Cancel);
            foreach (Button colorButton in new[] { button_ForeColor, button_BackColor, button_GraphColor })
            {
                colorButton.Click += colorButton_Click;
            }
            Controls.Add(table);
            Size = new Size(330, 300);
        }

        private static void AddRow(TableLayoutPanel table, string text, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public GnuplotConfiguration EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                // A null value resets the editor to a default configuration, so the getter never
                // returns null; a value is cloned so that Cancel leaves the caller's object as it was.
                Config = value != null ? (GnuplotConfiguration)value.Clone() : new GnuplotConfiguration();
                FillControl();
            }
        }

        private void FillControl()
        {
            button_ForeColor.BackColor = Color.FromArgb(Config.ForeColorArgb);
            button_BackColor.BackColor = Color.FromArgb(Config.BackColorArgb);
            button_GraphColor.BackColor = Color.FromArgb(Config.GraphColorArgb);
            numeric_ResX.Value = Math.Max(numeric_ResX.Minimum, Math.Min(numeric_ResX.Maximum, Config.RES_X));
            numeric_ResY.Value = Math.Max(numeric_ResY.Minimum, Math.Min(numeric_ResY.Maximum, Config.RES_Y));
            textBox_XLabelDay.Text = Config.X_LABEL_DAY;
            textBox_XLabelMonth.Text = Config.X_LABEL_MONTH;
            textBox_YLabel.Text = Config.Y_LABEL;
        }

        private void colorButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            using (ColorDialog dialog = new ColorDialog { Color = button.BackColor })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    button.BackColor = dialog.Color;
                }
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.ForeColorArgb = button_ForeColor.BackColor.ToArgb();
            Config.BackColorArgb = button_BackColor.BackColor.ToArgb();
            Config.GraphColorArgb = button_GraphColor.BackColor.ToArgb();
            Config.RES_X = (int)numeric_ResX.Value;
            Config.RES_Y = (int)numeric_ResY.Value;
            Config.X_LABEL_DAY = textBox_XLabelDay.Text;
            Config.X_LABEL_MONTH = textBox_XLabelMonth.Text;
            Config.Y_LABEL = textBox_YLabel.Text;
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }
    }
}
