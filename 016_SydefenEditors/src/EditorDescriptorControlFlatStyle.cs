/*
 * Supplies an enum editor for a control's flat style, with six display names. The static
 * constructor loads the names from the shared editor resources once per type, before any instance
 * can call Initialize. Initialize hands the names to the base as the default item list, but only
 * when the caller gives no data; any other data object goes through unchanged.
 */
using Sydefen.Resources;
using System;
using System.Resources;

namespace Sydefen.Editors
{
    public class EditorDescriptorControlFlatStyle : EditorDescriptorEnum
    {
		#region String-Ressourcen

		private static string CFS_FLAT_NAME = "Flat";
		private static string CFS_POPUP_NAME = "Popup";
		private static string CFS_STANDARD_NAME = "Standard";
		private static string CFS_SYSTEM_NAME = "System";
		private static string CFS_IMAGEBUTTON_BORDER_NAME = "Bildfunktionalität mit Rahmen";
		private static string CFS_IMAGEBUTTON_NAME = "Bildfunktionalität ohne Rahmen";

		/// <summary>
		/// Each field is passed by ref, so the helper may replace the literal from the field
		/// initializer. C# runs field initializers before the static constructor body, so that
		/// literal is always the starting value here.
		/// </summary>
		private static void InitStaticStrings()
		{
            // ResourceManager aus der entsprechenden Ressourcendatei bestimmen lassen
            ResourceManager resourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

			// Referenz auf Resource-Objekte an den Helper übergeben, diese setzen dann den Inhalt
			Definitions.ResXHelper.GetString(resourceManager,
								 "CFS_FLAT_NAME",
								 ref CFS_FLAT_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "CFS_POPUP_NAME",
                								 ref CFS_POPUP_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "CFS_STANDARD_NAME",
								 ref CFS_STANDARD_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "CFS_SYSTEM_NAME",
								 ref CFS_SYSTEM_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "CFS_IMAGEBUTTON_NAME",
								 ref CFS_IMAGEBUTTON_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "CFS_IMAGEBUTTON_BORDER_NAME",
								 ref CFS_IMAGEBUTTON_BORDER_NAME);

		}

		static EditorDescriptorControlFlatStyle()
		{
			InitStaticStrings();
		}
		
		#endregion

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
				// This array order (flat, popup, standard, system, image without border, image
				// with border) is the order the base receives. It differs from the field
				// declarations, where the bordered name comes first.
				data = new string[] { CFS_FLAT_NAME,
									  CFS_POPUP_NAME,
									  CFS_STANDARD_NAME,
									  CFS_SYSTEM_NAME,
									  CFS_IMAGEBUTTON_NAME,
									  CFS_IMAGEBUTTON_BORDER_NAME };
            }
            base.Initialize(AType, value, data);
        }
    }
}
