/*
 * Keeps a name-keyed table of editor descriptors and builds DevExpress repository items for simple
 * types. RegisterEditorDescriptor creates a descriptor by reflection, attaches its EditorData and
 * stores it under the property name, refusing a name that is already present. GetEditorDescriptor
 * and GetRepositoryItem(string) read that table and return null for unknown names.
 * GetRepositoryItem(Type) ignores the table and asks GetValueEditor, which creates a new
 * repository item on every call. Dispose disposes every stored descriptor and empties the table,
 * while the shared Singleton instance stays in place and usable.
 */
namespace Sydefen.Editors
{
    using System;
    using System.Collections;
    using System.Drawing;

    using Sydefen.Definitions;
    using Sydefen.Definitions.Controller;
    using Sydefen.Definitions.DataPoint;

    using Sydefen.Utils.AssemblyTools;

    using DevExpress.XtraEditors.Repository;


    /// <summary>
    /// Summary description for EditorsProvider.
    /// </summary>
    public class EditorsProvider : IEditorProvider, IDisposable
    {
        /// <summary>
        /// This is the backing field for Singleton; once created it is never reset, not even by
        /// Dispose.
        /// </summary>
        static private EditorsProvider _Provider;

        /// <summary>
        /// Maps a property name to the EditorDescriptor registered for it, with string keys
        /// compared case-sensitively by the default comparer. Each stored descriptor is handed out
        /// to all callers.
        /// </summary>
        private Hashtable _Editors = new Hashtable();

        public EditorsProvider()
        {
        }

        public static EditorsProvider Singleton
        {
            get	
            { 
                // The instance is created lazily on first access. The constructor is public, so
                // further independent providers with their own tables can also exist.
                if (_Provider==null)
                {
                    _Provider = new EditorsProvider();
                }
	            return _Provider; 
            }
        }

        /// <summary>
        /// Registriert einen Eigenschaftseditor
        /// </summary>
        /// <param name="EditorDesc">Editor Descriptor für den Editor</param>
        public void RegisterEditorDescriptor(string sComponentPropertyName, System.Type EditorDesc, EditorData edat = null)
        {
            // A second registration for the same name throws instead of replacing the first; a
            // null name makes ContainsKey throw ArgumentNullException.
            if ( _Editors.ContainsKey(sComponentPropertyName) == false)
            {
                // The type needs a public parameterless constructor (otherwise
                // MissingMethodException) and must derive from EditorDescriptor, or this cast
                // throws InvalidCastException before anything is stored.
                EditorDescriptor edesc = (EditorDescriptor)Activator.CreateInstance(EditorDesc);

                if (edesc != null)
                {
                    // Data is set before the descriptor enters the table, so anyone who finds it
                    // also sees its EditorData, which is null when the argument was omitted.
                    edesc.Data = edat;
                    _Editors[sComponentPropertyName] = edesc;
                }
                else
                    throw new Exception("Key already in list, a property shouldnt register an editor twice. Property: " + sComponentPropertyName);
            }
            else
                throw new Exception("Key already in list, a property shouldnt register an editor twice. Property: " + sComponentPropertyName);
        }

        /// <summary>
        /// This overload marks the descriptor for repeated creation and sets its change mode; the
        /// editor data argument is stored as well.
        /// </summary>
        public void RegisterEditorDescriptor(string sComponentPropertyName, System.Type EditorDesc, EditorData edat, bool ImmediateChange)
        {
            // The same duplicate rule applies as in the three-argument overload; the only
            // difference is the two extra settings applied below.
            if ( _Editors.ContainsKey(sComponentPropertyName) == false)
            {
                EditorDescriptor edesc = (EditorDescriptor)Activator.CreateInstance(EditorDesc);

                if (edesc != null)
                {
                    edesc.Data = edat;
                    // The other overload leaves CreateMultipleTimes and ImmediateChange at
                    // whatever the descriptor sets on its own.
                    edesc.CreateMultipleTimes = true;
                    edesc.ImmediateChange = ImmediateChange;
                    _Editors[sComponentPropertyName] = edesc;
                }
                else
                    throw new Exception("Key already in list, a property shouldnt register an editor twice. Property: " + sComponentPropertyName);
            }
            else
                throw new Exception("Key already in list, a property shouldnt register an editor twice. Property: " + sComponentPropertyName);
        }

        /// <summary>
        /// Liefert den Editor zur Eigenschaft
        /// </summary>
        /// <param name="sComponentPropertyName">Name der zu bearbeitenden Eigenschaft</param>
        /// <returns>gefundener Editor</returns>
        public EditorDescriptor GetEditorDescriptor(string sComponentPropertyName)
        {
            // Returns the stored instance itself, so changes made through it affect every later
            // lookup of that name.
            if (_Editors.ContainsKey(sComponentPropertyName))
            {
                return (EditorDescriptor) _Editors[sComponentPropertyName];
            }

            return null;
        }

        /// <summary>
        /// Liefert den Editor zur Eigenschaft
        /// </summary>
        /// <param name="sComponentPropertyName">Name der zu bearbeitenden Eigenschaft</param>
        /// <returns>gefundener Editor</returns>
        public RepositoryItem GetRepositoryItem(string sComponentPropertyName)
        {
            if (_Editors.ContainsKey(sComponentPropertyName))
            {
                EditorDescriptor desc = (EditorDescriptor) _Editors[sComponentPropertyName];
                // For a registered name, the result is whatever the descriptor's Editor property
                // holds at call time.
                return desc.Editor;
            }

            return null;
        }

        /// <summary>
        /// Liefert den Editor zum Typen
        /// </summary>
        /// <param name="tp">Typ des zu bearbeitenden Objektes</param>
        /// <returns>gefundener Editor</returns>
        public RepositoryItem GetRepositoryItem(System.Type tp)
        {
            // Does not consult registered descriptors. The result depends only on the type and is
            // a new instance on each call, or null for unsupported types.
            return GetValueEditor(tp);
        }

        /// <summary>
        /// gibt alle benötigten Ressourcen frei
        /// </summary>
        public void Dispose()
        {
            // Clearing happens only after the loop, because modifying the Hashtable during
            // enumeration would make the enumerator throw InvalidOperationException.
            foreach(object obj in _Editors.Values)
            {
                EditorDescriptor ed = (EditorDescriptor)obj;
                ed.Dispose();
            }

            // After this the provider holds no descriptors, so lookups return null until names are
            // registered again.
            _Editors.Clear();
        }

        /// <summary>
        /// Prüft, ob bereits ein Editor zu dem Typen vorhanden ist.
        /// Bereits vorhanden, wenn einer der Editoren vorhanden ist
        /// </summary>
        /// <param name="TypeToEdit">zu bearbeitender Typ</param>
        /// <param name="sEditorType">Editortyp</param>
        /// <param name="sEditorNamespace">Namespace des Editors</param>
        /// <param name="sEditorAssembly">Assembly des Editors</param>
        /// <returns>bei jeglicher Übereinstimmung is true ansonsten false</returns>
        private bool IsEditorAlreadyInList(System.Type TypeToEdit, string sEditorType, string sEditorNamespace, string sEditorAssembly)
        {
            bool ret = false;

            foreach(EditorDescription desc in _Editors)
            {
                if (desc.TypeToEdit == TypeToEdit &&
                    desc.EditorType == sEditorType &&
                    desc.EditorNamespace == sEditorNamespace &&
                    desc.EditorAssembly == sEditorAssembly)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// prüft, ob eine Instanz des beschriebene Editors existiert.
        /// True nur, wenn diese auch vom Typ ``DevExpress.XtraEditors.Repository.RepositoryItem`` abgeleitet ist.
        /// </summary>
        /// <param name="sEditorType">Editortyp</param>
        /// <param name="sEditorNamespace">Namespace des Editors</param>
        /// <param name="sAssembly">Assemblyname Ressource des Editors</param>
        /// <returns>true im Erfolgsfall ansonsten false</returns>
        private bool CheckEditorExistance(string sEditorType, string sEditorNamespace, string sAssembly)
        {
            bool ret = false;

            try
            {
                // Instantiates the named type from the given assembly; the result counts only when
                // it is a RepositoryItem, and the instance is then discarded.
                object obj = AssemblyFunctions.GetInstanceFromAssembly(sAssembly, sEditorNamespace, sEditorType);
                
                if (obj is DevExpress.XtraEditors.Repository.RepositoryItem)
                    ret = true;
                
                obj = null;
            }

            catch(Exception ex)
            {
                // Any failure while loading or creating the instance is logged as a warning and
                // reported as false rather than rethrown.
                SimpleTrace.Warning(ex.ToString());
            }

            return ret;
        }
        
        /// <summary>
        /// liefert Editor aus der Liste heraus
        /// </summary>
        /// <param name="TypeToEdit">Editortyp</param>
        /// <returns>im Erfolgsfall Editor sonst null</returns>
        private DevExpress.XtraEditors.Repository.RepositoryItem GetEditor(System.Type TypeToEdit)
        {
            EditorDescription currDesc = new EditorDescription();
            bool bIsInList = false;

            // liefert den Editor des Typen, wenn ein Standardtyp und somit
            // keine Editoren existieren.
            DevExpress.XtraEditors.Repository.RepositoryItem ret = GetValueEditor(TypeToEdit);

            if (ret == null)
            {
                foreach(EditorDescription desc in _Editors)
                {
                    if (desc.TypeToEdit == TypeToEdit)
                    {
                        currDesc = desc;
                        bIsInList = true;
                        break;
                    }
                }

                if (bIsInList)
                    ret = (DevExpress.XtraEditors.Repository.RepositoryItem)AssemblyFunctions.GetInstanceFromAssembly(
                        currDesc.EditorAssembly,
                        currDesc.EditorNamespace,
                        currDesc.EditorType);
            }

            return ret;
        }

        /// <summary>
        /// Falls der zu bearbeitende Typ eine Wertetyp ist, so wird ein designspezifischer
        /// Editor angelegt
        /// </summary>
        /// <param name="TypeToEdit">Zu bearbeitender Typ</param>
        /// <returns></returns>
        private DevExpress.XtraEditors.Repository.RepositoryItem GetValueEditor(System.Type TypeToEdit)
        {
            // Stays null for any type not matched below, including decimal, which is not
            // primitive, and IntPtr and UIntPtr among the primitives.
            DevExpress.XtraEditors.Repository.RepositoryItem ret = null;

            // IsPrimitive is true for bool, the integer types, char, double, float, IntPtr and
            // UIntPtr; decimal, string and DateTime take the else branch.
            if (TypeToEdit.IsPrimitive)
            {
                if (TypeToEdit == typeof(bool))
                {
                    ret = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                }
                else
                {
		            // Integer types get spin editors whose MinValue and MaxValue equal the type's
		            // own range, e.g. byte 0 to 0xFF = 255, short -0x8000 = -32768 to 32767.
		            if (TypeToEdit == typeof(byte))
		            {
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = 0;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 0xFF;
		            }
		            else if (TypeToEdit == typeof(sbyte))
		            {
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = -128;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 127;
		            }
		            else if (TypeToEdit == typeof(short))
		            {
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = -0x8000;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 32767;
		            }
		            else if (TypeToEdit == typeof(ushort))
		            {
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = 0;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 0xFFFF;
		            }
		            else if (TypeToEdit == typeof(int))
		            {
			            // 0x7FFFFFFF = 2147483647 = int.MaxValue; the uint case below ends at
			            // 0xFFFFFFFF = 4294967295.
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = int.MinValue;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 0x7FFFFFFF;
		            }
		            else if (TypeToEdit == typeof(uint))
		            {
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = 0;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 0xFFFFFFFF;
		            }
		            else if (TypeToEdit == typeof(long))
		            {
			            ret= new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = long.MinValue;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 0x7FFFFFFFFFFFFFFF;
		            }
		            else if (TypeToEdit == typeof(ulong))
		            {
			            // 0xFFFFFFFFFFFFFFFF = 18446744073709551615, the largest ulong; with
			            // MinValue 0 this covers the full ulong range.
			            ret= new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MinValue = 0;
			            ((DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)ret).MaxValue = 0xFFFFFFFFFFFFFFFF;
		            }
		            else if (TypeToEdit == typeof(char))
		            {
			            // char gets no spin range; it is edited as free text.
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		            }
		            else if (TypeToEdit == typeof(double))
		            {
			            // Floating-point types use a calculator editor with no range set.
			            ret = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
		            }
		            else if (TypeToEdit == typeof(float))
		            {
			            ret =new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
		            }
                }
            }
            else
            {
                // Non-primitive types are matched by exact type, so subclasses of Image or Font
                // get no editor here and the result stays null.
                if (TypeToEdit == typeof(string))
                {
                    ret = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                }
	            else if (TypeToEdit == typeof(Image))
	            {
		            ret = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
	            }
	            else if (TypeToEdit == typeof(Font))
	            {
		            ret = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
	            }

	            else if (TypeToEdit == typeof(Color))
	            {
		            // Color uses the project's own RepositoryItemColorEdit subclass rather than
		            // the stock one.
		            ret = new RepositoryItemColorEditSydefen();
	            }
	            else if (TypeToEdit == typeof(DateTime))
	            {
		            ret = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
	            }
	            else if (TypeToEdit == typeof(ButtonBaseOutput))
	            {
		            // This and the three cases below only get a plain button editor; no click
		            // handler is attached here.
		            ret = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
	            }
                else if (TypeToEdit == typeof(DataPointDataEdit))
                {
                    ret = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                }
                else if (TypeToEdit == typeof(ControllerDirection))
                {
                    ret = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                }
	            else if (TypeToEdit == typeof(DmxConnectionDef.DmxDriverType))
	            {
		            ret = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
	            }
            }

            // Each call returns a new item, never one shared with earlier callers.
            return ret;
        }

    }
}
