/*
 * Supplies a selection editor for text alignment whose nine default entries cover a three-by-three
 * grid, ordered top row, middle row, bottom row, and left to right within each row. The German
 * defaults are assigned in the static constructor and then passed by reference, one field at a
 * time, to the resource helper through InitStaticStrings. Initialize builds the array from these
 * fields only when the caller passes no data, then lets the base enum descriptor set itself up and
 * finally clears SystemEditorPriority.
 */
using System;
using Sydefen.Resources;
using Sydefen.Definitions;
using System.Resources;

namespace Sydefen.Editors
{
		/// <summary>
		/// Implementiert die Klasse EditorDescriptorTextAlign.
		/// </summary>
		public class EditorDescriptorTextAlign : EditorDescriptorEnum
		{
			/// <summary>
			/// Labels shared by all instances; each name's numeric suffix matches its index in the
			/// default array, e.g. the zentriert entry sits at index 4, the centre of the grid.
			/// </summary>
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_0_obenlinks;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_1_obenmitte;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_2_obenrechts;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_3_mittelinks;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_4_zentriert;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_5_mitterechts;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_6_untenlinks;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_7_untenmitte;
			private static string ELT_EditorDescriptors_EditorDescriptorTextAlign_464_8_untenrechts;

			static EditorDescriptorTextAlign()
			{
				// These assignments must precede InitStaticStrings so that no field is still null
				// when the helper receives it.
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_0_obenlinks = "Oben-Links";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_1_obenmitte = "Oben-Mitte";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_2_obenrechts = "Oben-Rechts";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_3_mittelinks = "Mitte-Links";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_4_zentriert = "Zentriert";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_5_mitterechts = "Mitte-Rechts";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_6_untenlinks = "Unten-Links";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_7_untenmitte = "Unten-Mitte";
				ELT_EditorDescriptors_EditorDescriptorTextAlign_464_8_untenrechts = "Unten-Rechts";
				InitStaticStrings();
			}

			private static void InitStaticStrings()
			{
				// One resource manager over the shared editors set serves all nine lookups; each
				// key is the name of the field it fills.
				ResourceManager lResourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_0_obenlinks", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_0_obenlinks);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_1_obenmitte", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_1_obenmitte);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_2_obenrechts", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_2_obenrechts);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_3_mittelinks", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_3_mittelinks);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_4_zentriert", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_4_zentriert);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_5_mitterechts", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_5_mitterechts);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_6_untenlinks", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_6_untenlinks);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_7_untenmitte", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_7_untenmitte);
				ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorTextAlign_464_8_untenrechts", ref ELT_EditorDescriptors_EditorDescriptorTextAlign_464_8_untenrechts);
			}

			#region Overrides von EditorDescriptor
			protected override void Initialize(Type AType, object value, object data)
			{
				// An explicit data argument, even one with a different number of entries, is
				// passed on untouched; only null selects the nine defaults.
				if (data == null)
				{
					data = new string[]
						{ELT_EditorDescriptors_EditorDescriptorTextAlign_464_0_obenlinks,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_1_obenmitte,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_2_obenrechts,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_3_mittelinks,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_4_zentriert,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_5_mitterechts,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_6_untenlinks,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_7_untenmitte,
						 ELT_EditorDescriptors_EditorDescriptorTextAlign_464_8_untenrechts
						};
				}
				// The base receives the possibly replaced data, so the defaults reach it exactly
				// as a caller's own list would.
				base.Initialize(AType, value, data);

				// Assigned after base.Initialize so it is the final value once initialisation
				// completes.
				SystemEditorPriority = false;
			}
			#endregion
		}
	}
