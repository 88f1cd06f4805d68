using System;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Marks a component property with how it may be configured (the FrogBlue component marks
    /// its _Property_ accessors so): where it may be set and how it is mapped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyConfigurationAttribute : Attribute
    {
        public PropertyConfigurationAttribute(ConfigurationAllowing allowing, ConfigurationMappingType mappingType)
        {
            Allowing = allowing;
            MappingType = mappingType;
        }

        public ConfigurationAllowing Allowing { get; private set; }

        public ConfigurationMappingType MappingType { get; private set; }
    }
}
