/*
 * Supplies the display labels for a marker-style enum editor. The static constructor first gives
 * the four label fields built-in default texts, then lets the shared editor resource table replace
 * them. Initialize passes those labels as a string array to the base enum editor whenever the
 * caller passes no data of its own.
 */
namespace Sydefen.Editors
{
	using System;

	using Sydefen.Definitions;
	using Sydefen.Resources;

	using Sydefen.Definitions.ChartDefinition;



	/// <summary>
	/// Summary description for EditorDescriptorMarkerStyleLabelEnum.
	/// </summary>
	public class EditorDescriptorMarkerStyleLabelEnum : EditorDescriptorEnum
	{
		static string EDMSL_CIRCLE;
		static string EDMSL_LINE;
		static string EDMSL_NONE;
		static string EDMSL_SQUARE;

		static private void InitStaticStrings()
		{
			System.Resources.ResourceManager ResMan = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());
			ResXHelper.GetString(ResMan, "EDMSL_CIRCLE", ref EDMSL_CIRCLE);
			ResXHelper.GetString(ResMan, "EDMSL_LINE", ref EDMSL_LINE);
			ResXHelper.GetString(ResMan, "EDMSL_NONE", ref EDMSL_NONE);
			ResXHelper.GetString(ResMan, "EDMSL_SQUARE", ref EDMSL_SQUARE);
		}

		static EditorDescriptorMarkerStyleLabelEnum()
		{
			// Defaults are assigned before the resource lookup, so every field is already set when
			// it is passed by ref.
			EDMSL_CIRCLE = "Kreis";
			EDMSL_LINE = "Linie";
			EDMSL_NONE = "Kein";
			EDMSL_SQUARE = "Rechteck";
			InitStaticStrings();
		}


		protected override void Initialize(System.Type AType,object value,object data)
		{
			if (data == null)
			{
				// Data from the caller takes precedence; this array's order is the order the base
				// class receives.
				data = new string[] {EDMSL_CIRCLE,EDMSL_SQUARE,EDMSL_LINE,EDMSL_NONE};
			}
			base.Initialize(AType,value, data );
		}
	}
}
