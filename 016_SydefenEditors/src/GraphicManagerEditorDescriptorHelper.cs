/*
 * Carries the image path, size and the global and project media managers that graphic editor
 * descriptors need; every property is a plain settable value.
 */
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.MediaManager;

namespace Sydefen.Editors
{
  public class GraphicManagerEditorDescriptorHelper : IGraphicManagerEditorDescriptorHelper
  {
    public string ImagePath { get; set; }


    private IGlobalMediaManager _GlobalMediaManager = null;
    public IGlobalMediaManager GlobalMediaManager
    {
      get
      {
        return _GlobalMediaManager;
      }
      set
      {
        _GlobalMediaManager = value;
      }
    }
    private IProjectMediaManager _ProjectMediaManager = null;
    public IProjectMediaManager ProjectMediaManager
    {
      get
      {
        return _ProjectMediaManager;
      }
      set
      {
        _ProjectMediaManager = value;
      }
    }

    public int Width { get; set; }

    public int Heigth { get; set; }

    /// <summary>
    /// Only drops the two manager references; the managers themselves are not disposed here.
    /// </summary>
    public void Dispose()
    {
      _ProjectMediaManager = null;
      _GlobalMediaManager = null;
    }
  }
}
