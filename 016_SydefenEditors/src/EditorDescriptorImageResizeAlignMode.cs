/*
 * Supplies an enum editor for how an image is resized or aligned, with eleven display names: two
 * sizing modes followed by nine positions. The static constructor loads all names from the shared
 * editor resources once per type, before any instance exists. Initialize hands them to the base as
 * the default list only when the caller passes no data; other data goes through unchanged.
 */
using Sydefen.Resources;
using System;
using System.Resources;

namespace Sydefen.Editors
{
	public class EditorDescriptorImageResizeAlignMode : EditorDescriptorEnum
	{
		#region String-Ressourcen

		private static string IRAM_AUTOSIZE_NAME = "Komponente anpassen";
		private static string IRAM_STRETCHIMAGE_NAME = "Bild anpassen";
		private static string IRAM_BOTTOMCENTERIMAGE_NAME = "Unten-Mitte";
		private static string IRAM_BOTTOMLEFTIMAGE_NAME = "Unten-Links";
		private static string IRAM_BOTTOMRIGHTIMAGE_NAME = "Unten-Rechts";
		private static string IRAM_MIDDLECENTERIMAGE_NAME = "Zentriert";
		private static string IRAM_MIDDLELEFTIMAGE_NAME = "Mitte-Links";
		private static string IRAM_MIDDLERIGHTIMAGE_NAME = "Mitte-Rechts";
		private static string IRAM_TOPCENTERIMAGE_NAME = "Oben-Mitte";
		private static string IRAM_TOPLEFTTIMAGE_NAME = "Oben-Links";
		private static string IRAM_TOPRIGHTIMAGE_NAME = "Oben-Rechts";

		/// <summary>
		/// Every field is handed over by ref, so the helper may replace the German literal set by
		/// the field initializer. Each key string is spelled exactly like its field name, including
		/// IRAM_TOPLEFTTIMAGE_NAME.
		/// </summary>
		private static void InitStaticStrings()
		{
            // ResourceManager aus der entsprechenden Ressourcendatei bestimmen lassen
            ResourceManager resourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

			// Referenz auf Resource-Objekte an den Helper übergeben, diese setzen dann den Inhalt
			Definitions.ResXHelper.GetString(resourceManager,
								 "IRAM_AUTOSIZE_NAME",
								 ref IRAM_AUTOSIZE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "IRAM_STRETCHIMAGE_NAME",
                								 ref IRAM_STRETCHIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "IRAM_BOTTOMCENTERIMAGE_NAME",
								 ref IRAM_BOTTOMCENTERIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "IRAM_BOTTOMLEFTIMAGE_NAME",
								 ref IRAM_BOTTOMLEFTIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "IRAM_BOTTOMRIGHTIMAGE_NAME",
								 ref IRAM_BOTTOMRIGHTIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "IRAM_MIDDLECENTERIMAGE_NAME",
								 ref IRAM_MIDDLECENTERIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "IRAM_MIDDLELEFTIMAGE_NAME",
                								 ref IRAM_MIDDLELEFTIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "IRAM_MIDDLERIGHTIMAGE_NAME",
                								 ref IRAM_MIDDLERIGHTIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "IRAM_TOPCENTERIMAGE_NAME",
                								 ref IRAM_TOPCENTERIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "IRAM_TOPLEFTTIMAGE_NAME",
                								 ref IRAM_TOPLEFTTIMAGE_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "IRAM_TOPRIGHTIMAGE_NAME",
                								 ref IRAM_TOPRIGHTIMAGE_NAME);
		}

		static EditorDescriptorImageResizeAlignMode()
		{
			InitStaticStrings();
		}
		
		#endregion

        protected override void Initialize(Type AType, object value, object data)
        {
            // Only a null argument gets the default names. An empty array or any other object is
            // passed to the base as given.
            if (data == null)
            {
				// Autosize sits at index 0 and stretch at index 1. Indexes 2 to 10 cover the
				// bottom, middle and top rows, each in center, left, right order, so top right
				// ends at index 10.
				data = new string[] {IRAM_AUTOSIZE_NAME,
									 IRAM_STRETCHIMAGE_NAME,
									 IRAM_BOTTOMCENTERIMAGE_NAME,
									 IRAM_BOTTOMLEFTIMAGE_NAME,
									 IRAM_BOTTOMRIGHTIMAGE_NAME,
									 IRAM_MIDDLECENTERIMAGE_NAME,
									 IRAM_MIDDLELEFTIMAGE_NAME,
									 IRAM_MIDDLERIGHTIMAGE_NAME,
									 IRAM_TOPCENTERIMAGE_NAME,
									 IRAM_TOPLEFTTIMAGE_NAME,
									 IRAM_TOPRIGHTIMAGE_NAME };
            }
            base.Initialize(AType, value, data);
        }
    }
}
