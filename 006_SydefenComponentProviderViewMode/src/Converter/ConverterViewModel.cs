/*
 * Keeps a single string setting, Formatierung, in the base property store through GetValue and
 * SetValue. A trigger method assigns it from an untyped value and reports success as a bool, with
 * the error text returned through a ref string.
 */
using System;
using Sydefen.Definitions;
namespace Sydefen.ComponentProvider.ViewModelInvisible.Converter
{
    public class ConverterViewModel : InvisibleComponentViewModel
    {
        public ConverterViewModel() : base() { }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
        }    
        
        /// <summary>
        /// Formatierung
        /// </summary>
        public string Formatierung
        {
            // A stored null comes back as null; any stored non-string value makes this cast throw.
            get { return (string)GetValue("Formatierung"); }
            set { SetValue("Formatierung", (string)value); }
        }
        /// <summary>
        /// Returns true once the value is stored. A non-string Value makes the cast throw. The full
        /// exception text is then logged and copied into ErrorMessage, and false is returned.
        /// </summary>
        public bool TriggerFormatierung(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                this.Formatierung = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return bResult;
        } 

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
