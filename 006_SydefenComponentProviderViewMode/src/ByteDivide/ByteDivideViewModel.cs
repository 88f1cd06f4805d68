/*
 * Overrides the initialisation, trigger and dispose hooks, but each one just calls the base. All
 * behaviour therefore comes from InvisibleComponentViewModel.
 */
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.ByteDivide
{
    public class ByteDivideViewModel : InvisibleComponentViewModel
    {
        public ByteDivideViewModel() : base() { }
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }
        /// <summary>
        /// Returns whatever the base reports, with no property handled specially.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            return base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
        }
        public override void Dispose()
        {
            base.Dispose();
        }
    
    }
}
