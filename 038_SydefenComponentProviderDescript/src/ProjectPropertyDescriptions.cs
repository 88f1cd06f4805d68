/*
 * Gives project objects a description set with no entries of its own: InitPropertyDescriptions
 * runs the empty base step and then an empty SortProperties.
 */
using Sydefen.Editors.Data;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.Descriptions
{
    public class ProjectPropertyDescriptions : TypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
           base.InitPropertyDescriptions();
           SortProperties();
        }    
        private void SortProperties()
        {
           
        }
    }

      
}
