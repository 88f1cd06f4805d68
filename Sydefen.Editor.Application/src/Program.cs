using System;
using System.Linq;
using Sydefen.Editor.Tools;
using Sydefen.Editor.UI.Mainform;
using Sydefen.Utils;

namespace Sydefen.Editor.Application
{
    /// <summary>
    /// Start of the editor: its settings and command line (a solution file to open, /LOG or /NOLOG),
    /// the type infos, icons, property descriptions and editors of the components, the main form
    /// with the controller, the docking windows and the command facade joined to it, then the
    /// message loop. The main form's page canvas is WPF (ElementHost): the editor runs on Windows.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            EditorProgramArguments arguments = new EditorProgramArguments();
            arguments.Parse(args);
            EditorStart.ReadSettings(EditorStart.SettingsFile, arguments);

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            EditorProviderInitializer providers = new EditorProviderInitializer();
            providers.Initialize();

            // The form opens its first argument as the solution when that file exists; the switches
            // stay out of it.
            MainFormRibbon form = new MainFormRibbon(args.Where(a => !a.StartsWith("/")).ToArray());
            using (MainformPresenter presenter = EditorStart.Join(form))
            {
                System.Windows.Forms.Application.Run(form);
            }
            providers.Unitialize();
        }
    }
}
