/*
 * Contract for a background media editor: it is seeded with a brush and a GlobalMediaManager,
 * returns the current brush, and raises an event carrying the changed brush.
 */
using Sydefen.Utils.MediaManager;
using System.Windows.Media;

namespace Sydefen.Editors.BackgroundMediaData
{
    public delegate void BackgroundMediaDelegate(Brush sydefenBackgroundMediaData);

    interface IBackgroundMediaEditor
    {
        event BackgroundMediaDelegate OnBackgroundMediaDataChanged;
        void Initialize(Brush sydefenBackgroundMediaData, GlobalMediaManager gmm);
        Brush GetBackgroundMediaData();
    }
}
