/*
 * Supplies an enum editor for horizontal alignment, with three display names. The static
 * constructor loads the names from the shared editor resources once per type. Initialize uses them
 * as the default item list only when no data is given.
 */
using Sydefen.Resources;
using System;
using System.Resources;

namespace Sydefen.Editors
{
    public class EditorDescriptorHorizontalAlignment : EditorDescriptorEnum
    {
		#region String-Ressourcen

		private static string HA_LEFT_NAME = "Left";
		private static string HA_RIGHT_NAME = "Right";
		private static string HA_CENTER_NAME = "Center";

		private static void InitStaticStrings()
		{
            // ResourceManager aus der entsprechenden Ressourcendatei bestimmen lassen
            ResourceManager resourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

			// Referenz auf Resource-Objekte an den Helper übergeben, diese setzen dann den Inhalt
			Definitions.ResXHelper.GetString(resourceManager,
								 "HA_CENTER_NAME",
								 ref HA_CENTER_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
                								 "HA_LEFT_NAME",
                								 ref HA_LEFT_NAME);
			Definitions.ResXHelper.GetString(resourceManager,
								 "HA_RIGHT_NAME",
								 ref HA_RIGHT_NAME);

		}

		static EditorDescriptorHorizontalAlignment()
		{
			InitStaticStrings();
		}
#endregion

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
				// The array order Left, Right, Center is what the base receives. It does not
				// depend on the load order in InitStaticStrings, which fetches Center first.
				data = new string[] { HA_LEFT_NAME,
									  HA_RIGHT_NAME,
									  HA_CENTER_NAME };
            }
            base.Initialize(AType, value, data);
        }
    }
}
