/*
 * Exposes one static object instance that every caller shares process-wide.
 */
namespace Sydefen.ComponentUtils.eSankey
{
  public static class eSankeyHelper
  {
    public static object eSankey = new object();
  }
}
