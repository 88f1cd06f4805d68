/*
 * Handler signature taking a single bool parameter named Enabled.
 */
namespace Sydefen.Utils.Settings
{
    public delegate void ScrollbarsVisibleChangedDel(bool Enabled);
}
