using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// Test helper: starts a component as the runtime does (ID, communication, runtime value
    /// store and views handed over, static properties, the editor's settings, AfterLoad, TurnOn).
    /// </summary>
    public static class ComponentRun
    {
        public static T Start<T>(T component, RecordingFacade facade, RecordingViews views = null,
            IRTValueStore store = null, Action<T> configure = null) where T : SydefenComponent
        {
            component.ID = new PPCID(1, 2, 9);
            component.AutoIncrementID = 9;
            component.CommunicationFacade = facade;
            component.RTValueStore = store ?? new MemoryRTValueStore();
            if (component is SydefenVisibleComponent visible)
            {
                visible.ViewCommunication = views ?? new RecordingViews();
            }
            component.InitStaticProperties();
            configure?.Invoke(component);
            component.InitDynamicProperties();
            component.AfterLoad();
            component.TurnOn();
            return component;
        }

        /// <summary>
        /// Sets a property as the editor's settings reach the component; fails on a refusal.
        /// </summary>
        public static void Set(SydefenComponent component, string name, object value)
        {
            string error = string.Empty;
            if (!component.TriggerValue(name, value, ref error))
            {
                throw new InvalidOperationException(name + " refused: " + error);
            }
        }

        public static void Receive(SydefenComponent component, string spName, object value)
        {
            component.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        public static void Stop(SydefenComponent component)
        {
            component.TurnOff();
            component.Dispose();
        }
    }
}
