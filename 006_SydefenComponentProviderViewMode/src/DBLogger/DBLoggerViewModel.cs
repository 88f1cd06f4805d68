/*
 * View model with no members beyond its invisible component base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.DBLogger
{
    public class DBLoggerViewModel : InvisibleComponentViewModel
    {
        public DBLoggerViewModel() { }
    }
}
