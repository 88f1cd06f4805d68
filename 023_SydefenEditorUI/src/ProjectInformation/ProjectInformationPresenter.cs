using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI.ProjectInformation
{
    /// <summary>
    /// The project information: the solution's name and folder, and of each project its pages and
    /// components and the licence it needs.
    /// </summary>
    public class ProjectInformationPresenter
    {
        /// <summary>
        /// Shows the information in a dialog owned by the main form.
        /// </summary>
        public void ShowDialog(XtraForm main)
        {
            using (XtraForm dlg = new XtraForm())
            {
                dlg.Text = "Project information";
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new System.Drawing.Size(420, 300);
                dlg.Controls.Add(new TextBox() { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Text = GetInformation() });
                dlg.ShowDialog(main);
            }
        }

        /// <summary>
        /// The information as text, one line a fact.
        /// </summary>
        public string GetInformation()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            SydefenSolution solution = cmf.Solution;
            if (solution == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Solution: " + solution.Info.Name);
            sb.AppendLine("Folder: " + cmf.SolutionPath);
            foreach (SydefenProject project in solution.Projects)
            {
                int nComponents = project.Pages.Values.Sum(p => p.Info.Components.Count);
                sb.AppendLine(string.Format("Project {0}: {1} pages, {2} components, {3} nets", project.Name, project.Pages.Count, nComponents, project.Nets.Count));
            }
            sb.AppendLine("Needed license: " + cmf.GetNeededLicenseType());
            return sb.ToString();
        }
    }
}
