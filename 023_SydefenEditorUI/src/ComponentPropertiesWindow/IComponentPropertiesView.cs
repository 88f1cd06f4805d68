/*
 * Declares the view side of the component properties window. The presenter fills it group by group
 * through AddGroup and AddProperty and refreshes single values by property name. It also listens
 * to OnNotifyPropertyValueChanged for edits.
 */
using System;
using Sydefen.Definitions.Property;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.ComponentPropertiesWindow
{
   public delegate void ValueChangedDelegate( PropertyDescription oPropertyDescription, object value );
   
   public interface IComponentPropertiesView : IUserControlView, IDisposable
   {
      void Clear();

      /// <summary>
      /// Returns an int index that AddProperty takes as its GroupIndex.
      /// </summary>
      int AddGroup( string sGroupName );

      void AddProperty( int GroupIndex, PropertyDescription pd, bool bReadOnly );

      void UpdatePropertyValue( string sPropertyName, Object value );

      void UpdatePropertyValue( string sPropertyName, Object value, bool bReadOnly );

      void ShowPropertyError( string PropertyName, string ErrorMessage );
      
      void BeginUpdate();
      
      void EndUpdate();

      event ValueChangedDelegate OnNotifyPropertyValueChanged;

      PropertyDescription GetChannelPropertyDescripton( ref object value );
   }
}
