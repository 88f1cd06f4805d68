using Sydefen.Component.Definitions.TypeInfo;
using System;
using Sydefen.Definitions.Graphic;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region IItemsProvider
    /// <summary>
    /// Schnittstelle Komponentenprovider
    /// </summary>
    public interface IItemsProvider: IDisposable
    {
        /// <summary>
        /// Registriert einen Komponententyp
        /// </summary>
        /// <param name="ctp">Empfängt wie Information ComponentInfo welche eine Komponentenbeschreibung von sich gibt</param>
        void RegisterComponentType(IComponentTypeInfo ctp);
        /// <summary>
        /// Stores the property descriptions for a component type. Registering the same name twice
        /// throws, and the provider disposes the bag in Dispose.
        /// </summary>
        void RegisterTypePropertyDescriptions(string sComponentTypeName, IPropertyDescriptionBag pdbag);
        /// <summary>
        /// Returns null when no bag is registered under the cleaned type name.
        /// </summary>
        IPropertyDescriptionBag GetTypePropertyDescriptions(string sComponentTypeName);

        /// <summary>
        /// Gibt den anzuzeigenden Assembly-Namen zurück.
        /// </summary>
        /// <param name="sNamespaceType">Namespace mit Typ</param>
        /// <returns>liefert anzuzeigenden Assemblynamen</returns>
        string GetAssemblyByNamespaceType(string sNamespaceType);

        /// <summary>
        /// Prüft, ob der gewünschte Typ dem System bekannt ist.
        /// </summary>
        /// <param name="sType">Typname</param>
        /// <param name="sNamespace">zugehöriger Namespace</param>
        /// <returns>liefert true wenn der Typ bekannt ist</returns>
        bool IsComponentAllowed(String sType, String sNamespace);

        /// <summary>
        /// Prüft, ob der gewünschte Typ dem System bekannt ist.
        /// </summary>
        /// <param name="sNamespaceType">Vollqualifizierter Typname</param>
        /// <returns>liefert true wenn der Typ bekannt ist</returns>
        bool IsComponentAllowed(String sNamespaceType);

        /// <summary>
        /// Liefert die Liste mit allen bekannten Typen
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator GetComponentTypeList();

        /// <summary>
        /// Gibt die ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        ComponentTypeInfoList GetComponentTypeInfoList();

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo zurück
        /// </summary>
        /// <returns>ComponentTypeInfo </returns>
        /// <param name="sType">Namespace.Klasse</param>
        IComponentTypeInfo GetComponentTypeInfo(string sType);

        /// <summary>
        /// Gibt die gewünschte ViewModelTypeInfo zurück
        /// </summary>
        /// <returns>ComponentTypeInfo </returns>
        /// <param name="sType">Namespace.Klasse</param>
        IComponentTypeInfo GetViewModelTypeInfo(string sType);

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo zurück
        /// </summary>
        /// <returns>ComponentTypeInfo </returns>
        /// <param name="sType">Namespace.Klasse</param>
        IComponentTypeInfo GetComponentTypeInfoByComponentTypeName(string sType);

        /// <summary>
        /// Liefert einen zufällige Komponente
        /// </summary>
        /// <returns></returns>
        IComponentTypeInfo GetRandomComponentTypeInfo();

        /// <summary>
        /// Gibt die Anzahl der ComponentTypeInfos zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        int GetComponentTypeInfoCount();

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        /// <param name="nIndex">Index der Komponente</param>
        IComponentTypeInfo GetComponentTypeInfoByIndex(int nIndex);

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo an hand der ModelViewType zurück
        /// </summary>
        /// <returns>ComponentTypeInfo </returns>
        /// <param name="sModelViewType">Namespace.Klasse ViewModel des gesuchten Components</param>
        IComponentTypeInfo GetComponentInfoByModelViewType(string sModelViewType);

        /// <summary>
        /// Registers a default graphic under an ID. Each ID may be registered only once; a
        /// duplicate throws ArgumentException.
        /// </summary>
        void RegisterDefaultResource(long ID, GraphicInfo Value);
        /// <summary>
        /// Throws ArgumentException for an unknown ID instead of returning null.
        /// </summary>
        GraphicInfo GetDefaultResource(long ID);
        /// <summary>
        /// Tests whether an ID is registered, so that GetDefaultResource can be called without an
        /// exception.
        /// </summary>
        bool IsDefaultResource(long ID);
    }
    #endregion IItemsProvider

    #region IProviderInitializer
    /// <summary>
    /// Beinhaltet die Schnitstelle für den ProviderInitializer
    /// </summary>
    public interface IProviderInitializer
    {
        /// <summary>
        /// Initialisiert den ComponentProvider, in dieser Methode sollten alle Typen registriert werden
        /// </summary>
        void Initialize();

        /// <summary>
        /// Räumt den Provider auf, Speicher freigeben
        /// </summary>
        void Unitialize();
    }
    #endregion IProviderInitializer
}
