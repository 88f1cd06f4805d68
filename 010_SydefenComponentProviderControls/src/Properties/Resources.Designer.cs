namespace Sydefen.ComponentProvider.ControlsBase.WPF.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
                {
                    if((resourceMan == null))
                    {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sydefen.ComponentProvider.ControlsBase.WPF.Properties.Resources", typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
                {
                    return resourceCulture;
                }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string CONTEXT_MENU_HEADER_CLEAR_SHAPE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_CLEAR_SHAPE", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_COPY
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_COPY", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_COPY_EXTERNAL
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_COPY_EXTERNAL", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_CUT
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_CUT", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_DEL
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_DEL", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_FINISH_EDIT_NOSAVE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_FINISH_EDIT_NOSAVE", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_FINISH_EDIT_SAVE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_FINISH_EDIT_SAVE", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_PASTE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_PASTE", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_PASTE_EXTERNAL
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_PASTE_EXTERNAL", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_START_EDITMODE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_START_EDITMODE", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_STOP_EDITMODE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_STOP_EDITMODE", resourceCulture);
                }
        }

        internal static string CONTEXT_MENU_HEADER_UNDO_SHAPE
        {
            get
                {
                    return ResourceManager.GetString("CONTEXT_MENU_HEADER_UNDO_SHAPE", resourceCulture);
                }
        }
    }
}
