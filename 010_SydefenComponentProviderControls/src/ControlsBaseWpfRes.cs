/*
 * Builds the WPF icons and localized context-menu captions for the editor controls. Icons are PNG
 * files in the executing assembly's Images folder, loaded through pack URIs, and captions are
 * looked up by key in the project's string resources. A second path picks a bullet icon for a
 * shared property from its Behaviour and whether its NETID is set. The assembly name used in the
 * URIs is read once and cached in a static field that both icon paths fill on first use.
 */
using System;
using System.Text;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sydefen.Definitions.Info;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class ControlsBaseWpfRes
    {
        #region Images

        /// <summary>
        /// Each getter builds a new Image on every access. A WPF element can have only one parent,
        /// so two menu items (such as both paste entries) must each receive their own instance.
        /// </summary>
        public static Image SAVE_AS_ICON   { get { return GetIcon("Save as_161.png"); } }
        public static Image START_EDIT_MODE { get { return GetIcon("Edit_Start_16.png"); } }
        public static Image STOP_EDIT_MODE  { get { return GetIcon("Edit_Stop_16.png"); } }
        public static Image UNDO_ICON { get { return GetIcon("undo-16x16.png"); } }
        public static Image COPY_ICON { get { return GetIcon("Copy_16_16.png"); } }
        public static Image CUT_ICON { get { return GetIcon("Cut_16_16.png"); } }
        public static Image PASTE_ICON { get { return GetIcon("Paste_16_16.png"); } }
        public static Image DELETE_ICON { get { return GetIcon("Delete_16_16.png"); } }


        #endregion


        #region Properties




        /// <summary>
        /// Short name of the executing assembly, filled lazily by GetIconImage or GetIcon on first
        /// call and reused by every later pack URI.
        /// </summary>
        static string _AssName;
 
        #region Text
        /// <summary>
        /// Each caption is looked up on every access through the resource manager, using the
        /// current UI culture. A missing key yields null rather than throwing.
        /// </summary>
        public static string CONTEXT_MENU_HEADER_STOP_EDITMODE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_STOP_EDITMODE"); } }
        public static string CONTEXT_MENU_HEADER_START_EDITMODE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_START_EDITMODE"); } }
        public static string CONTEXT_MENU_HEADER_CLEAR_SHAPE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_CLEAR_SHAPE"); } }
        public static string CONTEXT_MENU_HEADER_UNDO_SHAPE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_UNDO_SHAPE"); } }
        public static string CONTEXT_MENU_HEADER_FINISH_EDIT_SAVE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_FINISH_EDIT_SAVE"); } }
        public static string CONTEXT_MENU_HEADER_FINISH_EDIT_NOSAVE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_FINISH_EDIT_NOSAVE"); } }
        public static string CONTEXT_MENU_HEADER_COPY { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_COPY"); } }
        public static string CONTEXT_MENU_HEADER_COPY_EXTERNAL { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_COPY_EXTERNAL"); } }
        public static string CONTEXT_MENU_HEADER_CUT { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_CUT"); } }
        public static string CONTEXT_MENU_HEADER_PASTE { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_PASTE"); } }
        public static string CONTEXT_MENU_HEADER_PASTE_EXTERNAL { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_PASTE_EXTERNAL"); } }
        public static string CONTEXT_MENU_HEADER_DEL { get { return Properties.Resources.ResourceManager.GetString("CONTEXT_MENU_HEADER_DEL"); } }

        #endregion


        /// <summary>
        /// Combines the cached assembly name with the file name from GetIconResourceName and wraps
        /// the resulting BitmapImage in a new Image control.
        /// </summary>
        public static Image GetIconImage(SharedPropertyInfo SpInfo)
        {
            String sImageResourceName = null;

            if (_AssName == null)
            {
                AssemblyName an      = Assembly.GetExecutingAssembly().GetName();
                _AssName             = an.Name;
            }

            Image resultImage = new Image();

            sImageResourceName =   GetIconResourceName(SpInfo);

            resultImage.Source = GetImageSource(_AssName, sImageResourceName);

            return resultImage;
        }

        private static Image GetIcon(string name)
        {
            if (_AssName == null)
            {
                AssemblyName an = Assembly.GetExecutingAssembly().GetName();
                _AssName        = an.Name;
            }

            Image im        = new Image();
            im.Source       = GetImageSource(_AssName, name);
            return im;
        }


        public static BitmapImage GetImageSource(String assName, String sImage)
        {
            Uri resource = new Uri("pack://application:,,,/" + assName + ";component/Images/" + sImage, UriKind.RelativeOrAbsolute);
            return new BitmapImage(resource);
        }


        /// <summary>
        /// Input, Output and Action each map to their own bullet colour, and every other Behaviour
        /// falls through to the black one. A non-zero NETID then adds a suffix. For example, Output
        /// with NETID 5 gives "Bullet_Red_16_connected.png", while Output with NETID 0 gives
        /// "Bullet_Red_16.png".
        /// </summary>
        private static String GetIconResourceName(SharedPropertyInfo SpInfo)
        {
            String sRes = null;



            if (SpInfo.Behaviour == SharedPropertyBehaviour.Input)
            {
                sRes = "Bullet_Green_16";
            }
            else if (SpInfo.Behaviour == SharedPropertyBehaviour.Output)
            {
                sRes = "Bullet_Red_16";
            }
            else if (SpInfo.Behaviour == SharedPropertyBehaviour.Action)
            {
                sRes = "Bullet_Blue_16";
            }
            else
            {
                sRes = "Button_Black_16";
            }



            // A NETID of 0 is treated as not connected; any other value, negative included,
            // selects the "_connected" variant.
            if (SpInfo.NETID != 0)
            {
                sRes += "_connected";
            }

            return sRes + ".png";

        }


        #endregion Properties
    }
}
