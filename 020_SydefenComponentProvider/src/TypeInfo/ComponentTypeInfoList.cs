using System.Collections.Generic;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Eine Liste von Components (ComponentTypeInfo)
    /// </summary>
    public class ComponentTypeInfoList : List<IComponentTypeInfo>
    {
        /// <summary>
        /// Parameterloser Konstrukter einer Liste von Components (ComponentTypeInfo)
        /// </summary>
        public ComponentTypeInfoList() { }


    }
}
