using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Nanoleaf;
using Panel = Sydefen.Definitions.Nanoleaf.Panel;

namespace Sydefen.Editors.Nanoleaf
{
    /// <summary>
    /// The dialog of the Nanoleaf panels: each panel by its ID with the name of its data points;
    /// the panels of the controller's layout are added when read through the list's connection
    /// (named "Panel" and their ID). OK returns the panels with a name.
    /// </summary>
    public class PanelListEditorForm : NanoleafListEditorForm
    {
        private readonly DataGridView grid_Panels;
        private PanelList _Panels = new PanelList();

        public PanelListEditorForm() : this(new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false }) { }

        private PanelListEditorForm(DataGridView list) : base("Nanoleaf panels", "Read layout", list)
        {
            this.grid_Panels = list;
            this.grid_Panels.Columns.Add("PanelId", "Panel ID");
            this.grid_Panels.Columns.Add("Name", "Name");
            this.grid_Panels.Columns[0].ReadOnly = true;
        }

        public PanelList EditValue
        {
            get
            {
                PanelList result = new PanelList { Connection = _Panels.Connection };
                foreach (DataGridViewRow row in grid_Panels.Rows)
                {
                    string name = Convert.ToString(row.Cells[1].Value);
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    int id = Convert.ToInt32(row.Cells[0].Value);
                    Panel panel;
                    panel = _Panels.TryGetValue(id.ToString(), out panel) ? (Panel)panel.Clone() : new Panel { PanelId = id };
                    panel.Name = name;
                    result.AddCandidate(panel);
                }
                return result;
            }
            set
            {
                _Panels = value ?? new PanelList();
                grid_Panels.Rows.Clear();
                foreach (Panel panel in _Panels.Values)
                {
                    grid_Panels.Rows.Add(panel.PanelId, panel.Name);
                }
            }
        }

        /// <summary>
        /// Adds the panels of the controller's layout that the list does not hold yet.
        /// </summary>
        public bool ReadLayout(out string error)
        {
            Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse.ControllerInfoResponse info;
            if (!ReadController(_Panels.Connection, out info, out error) || info.PanelLayout == null || info.PanelLayout.Layout == null || info.PanelLayout.Layout.PositionData == null)
            {
                return false;
            }
            List<long> present = new List<long>();
            foreach (DataGridViewRow row in grid_Panels.Rows)
            {
                present.Add(Convert.ToInt64(row.Cells[0].Value));
            }
            foreach (Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse.PositionDatum position in info.PanelLayout.Layout.PositionData)
            {
                if (position.PanelId.HasValue && !present.Contains(position.PanelId.Value))
                {
                    grid_Panels.Rows.Add((int)position.PanelId.Value, "Panel" + position.PanelId.Value);
                }
            }
            return true;
        }

        protected override bool Read(out string error)
        {
            return ReadLayout(out error);
        }
    }
}
