/*
 * Registers the designer descriptions for a program-launching component's properties, then sets
 * where they appear in the look and settings categories. InitPropertyDescriptions lets the base
 * class set up first. It then adds one entry per owner type and property name, with a display name
 * and description looked up by resource key, and finishes by calling SortProperties.
 * SortProperties calls AddBasicProperties before it places this component's own names. The
 * owner-and-property pairs use the same form as the keys that editors are registered under, such
 * as StartProgramComponent.Application.
 */
using Sydefen.ComponentProvider.Descriptions.PropertyDescriptions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.StartProgram
{
    public class StartProgramPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The base call comes first so inherited descriptions exist before these are added.
        /// SortProperties runs last, once every description is in place.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Every StartProgramComponent entry in this group passes
            // PropertyDescriptionFlags.SecurityRelevant and leaves the two trailing arguments
            // null. The view-model entries further down use the shorter overload with no flags.
            AddPropertyDescription("StartProgramComponent", "Application", PDRes.GetPropertyName("StartProgram.Application"), PDRes.GetPropertyDescription("StartProgram.Application"), PropertyDescriptionFlags.SecurityRelevant, null, null);
            AddPropertyDescription("StartProgramComponent", "Parameter", PDRes.GetPropertyName("StartProgram.Parameter"), PDRes.GetPropertyDescription("StartProgram.Parameter"), PropertyDescriptionFlags.SecurityRelevant, null, null);


            AddPropertyDescription("StartProgramComponent", "ExcecuteLocally", PDRes.GetPropertyName("StartProgram.ExcecuteLocally"), PDRes.GetPropertyDescription("StartProgram.ExcecuteLocally"), PropertyDescriptionFlags.SecurityRelevant, null, null);
            AddPropertyDescription("StartProgramComponent", "ExecuteOnMobileDevice", PDRes.GetPropertyName("StartProgram.ExecuteOnMobileDevice"), PDRes.GetPropertyDescription("StartProgram.ExecuteOnMobileDevice"), PropertyDescriptionFlags.SecurityRelevant, null, null);
            // These two entries read resource keys prefixed StartProgramComponent rather than
            // StartProgram, so their text comes from differently named resources than the lines
            // above.
            AddPropertyDescription("StartProgramComponent", "ShutDownOnClose", PDRes.GetPropertyName("StartProgramComponent.ShutDownOnClose"), PDRes.GetPropertyDescription("StartProgramComponent.ShutDownOnClose"), PropertyDescriptionFlags.SecurityRelevant, null, null);
            AddPropertyDescription("StartProgramComponent", "AutoStart", PDRes.GetPropertyName("StartProgramComponent.AutoStart"), PDRes.GetPropertyDescription("StartProgramComponent.AutoStart"), PropertyDescriptionFlags.SecurityRelevant, null, null);
            // The user-context setting carries the SecurityRelevant flag, like the
            // other launch settings around it.
            AddPropertyDescription("StartProgramComponent", "CreateProcessWithUserContext", PDRes.GetPropertyName("StartProgramComponent.CreateProcessWithUserContext"), PDRes.GetPropertyDescription("StartProgramComponent.CreateProcessWithUserContext"), PropertyDescriptionFlags.SecurityRelevant, null, null);

            // SPInParameter and SPInTrigger are described but get no position in SortProperties,
            // and neither do ChildWindow or Lock.
            AddPropertyDescription("StartProgramComponent", "SPInParameter", PDRes.GetPropertyName("StartProgram.SPInParameter"), PDRes.GetPropertyDescription("StartProgram.SPInParameter"), PropertyDescriptionFlags.SecurityRelevant, null, null);
            AddPropertyDescription("StartProgramComponent", "SPInTrigger", PDRes.GetPropertyName("StartProgram.SPInTrigger"), PDRes.GetPropertyDescription("StartProgram.SPInTrigger"), PropertyDescriptionFlags.SecurityRelevant, null, null);

            // View-model properties take no flags, so they use the short form of
            // AddPropertyDescription.
            AddPropertyDescription("StartProgramViewModel", "ConfirmationMessage", PDRes.GetPropertyName("StartProgram.ConfirmationMessage"), PDRes.GetPropertyDescription("StartProgram.ConfirmationMessage"));
            AddPropertyDescription("StartProgramViewModel", "ConfirmationTitle", PDRes.GetPropertyName("StartProgram.ConfirmationTitle"), PDRes.GetPropertyDescription("StartProgram.ConfirmationTitle"));
            AddPropertyDescription("StartProgramViewModel", "ChildWindow", PDRes.GetPropertyName("StartProgram.ChildWindow"), PDRes.GetPropertyDescription("StartProgram.ChildWindow"));

            AddPropertyDescription("StartProgramViewModel", "Text", PDRes.GetPropertyName("StartProgram.Text"), PDRes.GetPropertyDescription("StartProgram.Text"));

            // Locked on the view model and Lock on the component both read the TouchInput.Locked
            // keys, so they show the same name and description. Only Locked is given a position in
            // Settings.
            AddPropertyDescription("StartProgramViewModel", "Locked", PDRes.GetPropertyName("TouchInput.Locked"), PDRes.GetPropertyDescription("TouchInput.Locked"));
            AddPropertyDescription("StartProgramComponent", "Lock", PDRes.GetPropertyName("TouchInput.Locked"), PDRes.GetPropertyDescription("TouchInput.Locked"));

            SortProperties();
        }

        /// <summary>
        /// Places entries by property name alone, with no owner type.
        /// </summary>
        void SortProperties()
        {
            AddBasicProperties();

            // The look list starts with TextData and the border, visibility and background names,
            // which are not registered in this file, and ends with the view model's Text.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextData");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Text");

            // The settings order differs from the registration order: CreateProcessWithUserContext
            // comes right after ExcecuteLocally, and AutoStart and ShutDownOnClose follow the
            // confirmation texts.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Application");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Parameter");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ExcecuteLocally");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CreateProcessWithUserContext");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ExecuteOnMobileDevice");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConfirmationMessage");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConfirmationTitle");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoStart");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShutDownOnClose");
            // Locked, the view-model lock, is the last settings entry.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Locked");

        }
    }
}
