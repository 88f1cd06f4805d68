/*
 * View model with no members of its own beyond the invisible base class.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.SimpleStringParser
{
    public class SimpleStringParserViewModel : InvisibleComponentViewModel
    {
        public SimpleStringParserViewModel() { }
    }
}
