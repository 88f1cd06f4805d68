/*
 * Describes SequenceComponent's properties and binds its three sequence-list properties to one
 * list editor descriptor. The descriptions class adds the base entries, then ten component
 * properties with texts from "SequenceComponent." PDRes keys, two of them carrying validation
 * rules. It then records the settings sort order. The separate static editor-info class registers
 * keys that join the same type and property names with a dot.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Sequence
{
    public class SequenceComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // View Properties
            AddPropertyDescription("SequenceComponent", "NumberOfOutputs", PDRes.GetPropertyName("SequenceComponent.NumberOfOutputs"), PDRes.GetPropertyDescription("SequenceComponent.NumberOfOutputs"), 8, new IntegerRangeValidationRule(0, 99), null);
            AddPropertyDescription("SequenceComponent", "AbortShutdownSequence", PDRes.GetPropertyName("SequenceComponent.AbortShutdownSequence"), PDRes.GetPropertyDescription("SequenceComponent.AbortShutdownSequence"));
            // Each of the three sequence lists passes 256 where the plain properties pass nothing;
            // MainSequence and StartupSequence below repeat it.
            AddPropertyDescription("SequenceComponent", "ShutdownSequence", PDRes.GetPropertyName("SequenceComponent.ShutdownSequence"), PDRes.GetPropertyDescription("SequenceComponent.ShutdownSequence"), 256);
            AddPropertyDescription("SequenceComponent", "AbortStartupSequence", PDRes.GetPropertyName("SequenceComponent.AbortStartupSequence"), PDRes.GetPropertyDescription("SequenceComponent.AbortStartupSequence"));
            // Delay uses a double range rule from 0.1 up to double.MaxValue, so a value such as 0
            // or 0.05 lies below its lower bound. The 0 here sits where NumberOfOutputs has 8.
            AddPropertyDescription("SequenceComponent", "Delay", PDRes.GetPropertyName("SequenceComponent.Delay"), PDRes.GetPropertyDescription("SequenceComponent.Delay"), 0, new DoubleRangeValidationRule(0.1, double.MaxValue), null);
            AddPropertyDescription("SequenceComponent", "MainSequence", PDRes.GetPropertyName("SequenceComponent.MainSequence"), PDRes.GetPropertyDescription("SequenceComponent.MainSequence"), 256);
            AddPropertyDescription("SequenceComponent", "StartupSequence", PDRes.GetPropertyName("SequenceComponent.StartupSequence"), PDRes.GetPropertyDescription("SequenceComponent.StartupSequence"), 256);
            AddPropertyDescription("SequenceComponent", "AutoStart", PDRes.GetPropertyName("SequenceComponent.AutoStart"), PDRes.GetPropertyDescription("SequenceComponent.AutoStart"));
            // EingangStartStop and SPDelay are described here but get no AddToSortOrder entry in
            // SortProperties.
            AddPropertyDescription("SequenceComponent", "EingangStartStop", PDRes.GetPropertyName("SequenceComponent.EingangStartStop"), PDRes.GetPropertyDescription("SequenceComponent.EingangStartStop"));
            AddPropertyDescription("SequenceComponent", "SPDelay", PDRes.GetPropertyName("SequenceComponent.SPDelay"), PDRes.GetPropertyDescription("SequenceComponent.SPDelay"));

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            // Settings go in as NumberOfOutputs, then each sequence followed by its abort flag
            // (startup, main, shutdown), then AutoStart and Delay.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfOutputs");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartupSequence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AbortStartupSequence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MainSequence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShutdownSequence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AbortShutdownSequence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Delay");
        }
    }

    /// <summary>
    /// Maps the startup, shutdown and main sequence properties to one shared list editor
    /// descriptor. Each key joins the type and property names given to AddPropertyDescription
    /// above, e.g. "SequenceComponent" plus "MainSequence".
    /// </summary>
    public class SequenceComponentPropertyEditorInfos
	{
		public static void InitPropertyEditorInfos()
		{
            EditorsProvider.Singleton.RegisterEditorDescriptor("SequenceComponent.StartupSequence", typeof(Editors.Sequence.DynamicSequenceCommandSimpleListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("SequenceComponent.ShutdownSequence", typeof(Editors.Sequence.DynamicSequenceCommandSimpleListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("SequenceComponent.MainSequence", typeof(Editors.Sequence.DynamicSequenceCommandSimpleListEditorDescriptor));
        }
	}
}
