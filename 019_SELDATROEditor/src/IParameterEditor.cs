using System.Windows.Forms;

using LorviTor;

namespace SELDATRO.Editor
{
    /// <summary>
    /// This interface is used to implement editing functionality depending on the given parameters.
    /// </summary>
    /// <remarks>
    /// This interface can be used to test editing instances via test specific Mocks.
    /// </remarks>
    public interface IParameterEditor
    {
        /// <summary>
        /// Function for warping parameter editors
        /// </summary>
        /// <param name="theElement">the Element to be edited</param>
        /// <param name="layoutGraphic">the display where the editing is depending on</param>
        /// <returns>Standard DialogResbult object type</returns>
        DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic);

        /// <summary>
        /// Returns a description of the parameter editor.
        /// </summary>
        string Description
        {
            get;
        }

    }
}
