/*
 * Declares an empty data class with only a parameterless constructor.
 */
using Sydefen.Definitions;


namespace Sydefen.Editors.Data
{
  public class EditorDescriptorEnumData 
  {
    public EditorDescriptorEnumData()
    {
    }
  }
}
