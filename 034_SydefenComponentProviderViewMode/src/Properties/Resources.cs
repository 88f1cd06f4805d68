using System.IO;
using System.Reflection;

namespace Sydefen.ComponentProvider.ViewModelVisible.Properties
{
    /// <summary>
    /// The sounds of the view models, embedded in the assembly. SIREN2.wav is a silent
    /// placeholder: the sound file is missing from the part.
    /// </summary>
    internal class Resources
    {
        internal static Stream SIREN2
        {
            get { return Assembly.GetExecutingAssembly().GetManifestResourceStream("Sydefen.ComponentProvider.ViewModelVisible.Properties.SIREN2.wav"); }
        }
    }
}
