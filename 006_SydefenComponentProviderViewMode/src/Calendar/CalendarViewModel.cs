/*
 * View model that registers no extra properties. Its InitStaticProperties override only calls the
 * base.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Calendar
{
    public class CalendarViewModel : InvisibleComponentViewModel
    {
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        public CalendarViewModel() { }

    }
}
