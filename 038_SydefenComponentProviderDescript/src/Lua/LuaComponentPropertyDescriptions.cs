/*
 * Describes the properties of the "LuaComponent" type: interpreter configuration, editor
 * appearance, script code and password, trigger and timing settings, and runtime status values,
 * each with texts from PDRes under "Lua." keys. Three entries also pass a shared list of dependent
 * property names, and three carry integer range rules. After all descriptions are added,
 * SortProperties places the base properties and seventeen settings in the settings category. A
 * separate static class registers dedicated editor descriptors for seven properties, including a
 * password change editor for the hidden Password property.
 */
using System.Collections.Generic;
using System.Windows;
using Sydefen.Editors;
using Sydefen.Editors.AuthForm;
using Sydefen.Editors.ScriptInterpreter;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using PGRes = Sydefen.Resources.PropertyGroup.PropertyGroupRes;

namespace Sydefen.ComponentProvider.Descriptions.Lua
{
    public class LuaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// A single static list holding "Reload", passed as the dependent-properties argument for
        /// BuildInModules, Channels and LuaCode. Because it is static, every instance of this class
        /// and all three entries share the same list, so a name added here applies to all of them.
        /// </summary>
        private static List<string> _DependentProperties = new List<string>() { "Reload" };

        public override void InitPropertyDescriptions()
        {
            // Base setup runs before any Lua entry is added, as in the other description classes.
            base.InitPropertyDescriptions();

            // BuildInModules and Channels are NoEdit. They pass null as the validation rule only
            // so the dependent-properties list can follow positionally.
            AddPropertyDescription("LuaComponent", "BuildInModules", PDRes.GetPropertyName("Lua.BuildInModules"), PDRes.GetPropertyDescription("Lua.BuildInModules"), 
                                   FromServerProperyAttributes.NoEdit, null,
                                   _DependentProperties);
            AddPropertyDescription("LuaComponent", "Channels", PDRes.GetPropertyName("Lua.Channels"), PDRes.GetPropertyDescription("Lua.Channels"),
                                   FromServerProperyAttributes.NoEdit, null,
                                   _DependentProperties);
            // The null rule means ScriptInterpreterConfig has no validation here. Its editing is
            // handled by EditorDescriptorScriptInterpreter, registered below.
            AddPropertyDescription("LuaComponent", "ScriptInterpreterConfig", PDRes.GetPropertyName("Lua.ScriptInterpreterConfig"), PDRes.GetPropertyDescription("Lua.ScriptInterpreterConfig"),
                                   FromServerProperyAttributes.None, null);
            // FontSize is bounded by IntegerRangeValidationRule(5, 20), so a value such as 4 or 21
            // lies outside it.
            AddPropertyDescription("LuaComponent", "FontSize", PDRes.GetPropertyName("Lua.FontSize"), PDRes.GetPropertyDescription("Lua.FontSize"),
                                   FromServerProperyAttributes.None, new IntegerRangeValidationRule(5, 20));
            AddPropertyDescription("LuaComponent", "ForeColor", PDRes.GetPropertyName("Lua.ForeColor"), PDRes.GetPropertyDescription("Lua.ForeColor"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "BackColor", PDRes.GetPropertyName("Lua.BackColor"), PDRes.GetPropertyDescription("Lua.BackColor"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "CodeFile", PDRes.GetPropertyName("Lua.CodeFile"), PDRes.GetPropertyDescription("Lua.CodeFile"),
                                   FromServerProperyAttributes.None );

            // LuaCode is the only Lua entry flagged Once. Like BuildInModules and Channels, it
            // lists Reload as a dependent property and has its own editor.
            AddPropertyDescription("LuaComponent", "LuaCode", PDRes.GetPropertyName("Lua.LuaCode"), PDRes.GetPropertyDescription("Lua.LuaCode"), 
                                   FromServerProperyAttributes.Once, null,
                                   _DependentProperties);
            AddPropertyDescription("LuaComponent", "Trigger", PDRes.GetPropertyName("Lua.Trigger"), PDRes.GetPropertyDescription("Lua.Trigger"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "Utf8Encoding", PDRes.GetPropertyName("Lua.Utf8Encoding"), PDRes.GetPropertyDescription("Lua.Utf8Encoding"),
                                   FromServerProperyAttributes.None);
            // CyclicTriggerInterval has bounds 1 and 86400, so zero lies outside them, while
            // ProcessingDelay below has bounds 0 and 1000, so zero lies inside.
            AddPropertyDescription("LuaComponent", "CyclicTriggerInterval", PDRes.GetPropertyName("Lua.CyclicTriggerInterval"), PDRes.GetPropertyDescription("Lua.CyclicTriggerInterval"),
                                   FromServerProperyAttributes.None, new IntegerRangeValidationRule(1, 86400));
            AddPropertyDescription("LuaComponent", "ProcessingDelay", PDRes.GetPropertyName("Lua.ProcessingDelay"), PDRes.GetPropertyDescription("Lua.ProcessingDelay"),
                                   FromServerProperyAttributes.None, new IntegerRangeValidationRule(0, 1000));
            AddPropertyDescription("LuaComponent", "DelayTriggerDuringProcessing", PDRes.GetPropertyName("Lua.DelayTriggerDuringProcessing"), PDRes.GetPropertyDescription("Lua.DelayTriggerDuringProcessing"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "ProcessingImplementation", PDRes.GetPropertyName("Lua.ProcessingImplementation"), PDRes.GetPropertyDescription("Lua.ProcessingImplementation"),
                                   FromServerProperyAttributes.None);
            // Password is the only Hidden entry in this file. It still gets a sort position and
            // the PwdChangeEditorDescriptor editor.
            AddPropertyDescription("LuaComponent", "Password", PDRes.GetPropertyName("Lua.Password"), PDRes.GetPropertyDescription("Lua.Password"),
                                   FromServerProperyAttributes.Hidden);
            AddPropertyDescription("LuaComponent", "CallAtInit", PDRes.GetPropertyName("Lua.CallAtInit"), PDRes.GetPropertyDescription("Lua.CallAtInit"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "ReadNetValuesOnInit", PDRes.GetPropertyName("Lua.ReadNetValuesOnInit"), PDRes.GetPropertyDescription("Lua.ReadNetValuesOnInit"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "DriverOnOff", PDRes.GetPropertyName("Lua.DriverOnOff"), PDRes.GetPropertyDescription("Lua.DriverOnOff"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "Debug", PDRes.GetPropertyName("Lua.Debug"), PDRes.GetPropertyDescription("Lua.Debug"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("LuaComponent", "DebugVerbose", PDRes.GetPropertyName("Lua.DebugVerbose"), PDRes.GetPropertyDescription("Lua.DebugVerbose"),
                                   FromServerProperyAttributes.None);
            // The entries from ScriptRunning through ScriptCodeOut get no position in
            // SortProperties. Finished and Error take their texts from the Lua.ScriptFinished and
            // Lua.ScriptError keys.
            AddPropertyDescription("LuaComponent", "ScriptRunning", PDRes.GetPropertyName("Lua.ScriptRunning"), PDRes.GetPropertyDescription("Lua.ScriptRunning"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "Finished", PDRes.GetPropertyName("Lua.ScriptFinished"), PDRes.GetPropertyDescription("Lua.ScriptFinished"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "Error", PDRes.GetPropertyName("Lua.ScriptError"), PDRes.GetPropertyDescription("Lua.ScriptError"),
                                       FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "ScriptProcessDuration", PDRes.GetPropertyName("Lua.ScriptProcessDuration"), PDRes.GetPropertyDescription("Lua.ScriptProcessDuration"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "UpdateScriptCode", PDRes.GetPropertyName("Lua.UpdateScriptCode"), PDRes.GetPropertyDescription("Lua.UpdateScriptCode"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "ScriptCodeIn", PDRes.GetPropertyName("Lua.ScriptCodeIn"), PDRes.GetPropertyDescription("Lua.ScriptCodeIn"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "ScriptCodeOut", PDRes.GetPropertyName("Lua.ScriptCodeOut"), PDRes.GetPropertyDescription("Lua.ScriptCodeOut"),
                                   FromServerProperyAttributes.None );
            // Sp_DriverOnOff, SpCyclicInterval and SpProcessDelay reuse the keys of DriverOnOff,
            // CyclicTriggerInterval and ProcessingDelay, so they show the same labels. Unlike the
            // latter two, they carry no range rule.
            AddPropertyDescription("LuaComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Lua.DriverOnOff"), PDRes.GetPropertyDescription("Lua.DriverOnOff"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "SpCyclicInterval", PDRes.GetPropertyName("Lua.CyclicTriggerInterval"), PDRes.GetPropertyDescription("Lua.CyclicTriggerInterval"),
                                   FromServerProperyAttributes.None );
            AddPropertyDescription("LuaComponent", "SpProcessDelay", PDRes.GetPropertyName("Lua.ProcessingDelay"), PDRes.GetPropertyDescription("Lua.ProcessingDelay"),
                                   FromServerProperyAttributes.None );
            // Runs only after every description is added, so the order refers to properties
            // already registered.
            SortProperties();
        }

        /// <summary>
        /// After AddBasicProperties, the settings follow in this sequence: interpreter
        /// configuration, modules and channels, code file and code, appearance, password, trigger
        /// and timing, init options, encoding and finally DriverOnOff.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ScriptInterpreterConfig");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "BuildInModules");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "CodeFile");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "LuaCode");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "FontSize");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ForeColor");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "BackColor");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Trigger");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "CyclicTriggerInterval");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ProcessingDelay");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "DelayTriggerDuringProcessing");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "CallAtInit");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ReadNetValuesOnInit");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Utf8Encoding");
            // DriverOnOff closes the settings list. The Sp_ variants, the debug switches and
            // ProcessingImplementation get no position here.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");            
        }
    }

    /// <summary>
    /// Holds one static registration method and no state, separate from
    /// LuaComponentPropertyDescriptions.
    /// </summary>
    public class LuaPropertyEditorInfos
    {
        /// <summary>
        /// Register a defined PropertyEditorDescriptor:
        /// - type: the type of the component
        /// - name: The name of the property
        /// - type: the type of the PropertyEditorDescriptor
        /// - data: Optional parameter to initialize the instance e.g. with directories or an initial value (@EditorData for DoubleEditor). 
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Each key is "LuaComponent." plus a property name from InitPropertyDescriptions, and
            // none passes initialization data. ProcessingImplementation gets an editor here
            // although SortProperties does not list it.
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.ScriptInterpreterConfig", typeof(EditorDescriptorScriptInterpreter), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.BuildInModules", typeof(EditorDescriptorBuildInModules), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.Channels", typeof(LuaChannelsEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.LuaCode", typeof(LuaCodeEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.Trigger", typeof(EditorDescriptorTrigger), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.ProcessingImplementation", typeof(EditorDescriptorProcessingImplementation), null);
            // Pairs the Hidden Password property with a password change editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("LuaComponent.Password", typeof(PwdChangeEditorDescriptor), null);
        
        }
    }
}
