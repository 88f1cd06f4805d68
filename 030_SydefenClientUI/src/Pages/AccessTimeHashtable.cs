using System;
using System.Collections;

using Sydefen.Utils;

namespace Sydefen.Client.UI.Pages
{
	/// <summary>
	/// Hashtable, das den Zeitpunkt des letzten Zugriffs festhält.
	/// </summary>
	public class AccessTimeHashtable<TKey, TElement>
        where TKey: struct
        where TElement: class
    {
        /// <summary>
        /// Prüft ob das Element vorhanden ist
        /// </summary>
        /// <param name="key">Schlüssel des Elements</param>
        /// <returns>True, wenn das Element vorhanden ist</returns>
        public bool ContainsKey(TKey key)
        {
            return _Elements.ContainsKey(key);
        }

        /// <summary>
        /// Anzahl der Elemente
        /// </summary>
        public int Count
        {
            get{return this._Elements.Count;}
        }


        /// <summary>
        /// Aufzählung der Schlüssel
        /// </summary>
        public IEnumerator Keys
        {
            // Enumerating the keys counts as an access and updates the timestamp. ContainsKey and
            // Count do not.
            get
            {
                _LastAccess = DateTime.Now;
                return _Elements.Keys.GetEnumerator();
            }
        }

        /// <summary>
        /// Fügt ein Element hinzu.
        /// </summary>
        /// <param name="key">Schlüssel</param>
        /// <param name="elem">Wert</param>
		public void Add (TKey key, TElement elem)
		{
			// An existing key is overwritten, not rejected, so Add never throws on a duplicate
			// key.
			_LastAccess=DateTime.Now;
			_Elements[key]=elem;
		}

        /// <summary>
        /// Entfernt ein Element
        /// </summary>
        /// <param name="key">Schlüssel des zu entfernenden Elements</param>
        /// <returns>Das Element, wenn es vorhanden gewesen ist, ansonsten null</returns>
        public TElement Remove(TKey key)
		{
            // Unlike Add and Get, removing an element resets the access time to MinValue instead
            // of stamping the current time.
            _LastAccess = DateTime.MinValue;
            
            // Returns null for a missing key instead of throwing. The lookup happens before the
            // removal so that the element can be returned.
            if (_Elements.ContainsKey(key))
            {
                TElement tResult = (TElement)_Elements[key];
                _Elements.Remove(key);
                return tResult;
            }
            else
                return null;
		}	

		/// <summary>
		/// Liefert den Wert des gegebenen Schlüssels.
		/// </summary>
		/// <param name="key">Schlüssel des gewünschten Elements</param>
        /// <returns>Das gesuchte Element oder null, wenn das Element nicht vorhanden ist</returns>
		public TElement Get(TKey key)
		{
           _LastAccess=DateTime.Now;
           
			if (_Elements.ContainsKey(key))
			{
				// Since TElement is a class, "as" gives null when the stored value is of another
				// type, the same result as a missing key.
				return _Elements[key] as TElement;
			}
			else
				return default(TElement); 
		}		

		#region Internal Variables/Properties
        private Hashtable _Elements = new Hashtable();
		private DateTime _LastAccess=DateTime.MinValue;
		#endregion
	}
}
