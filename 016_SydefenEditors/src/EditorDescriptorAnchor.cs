/*
 * Supplies a selection editor whose five default entries are German labels for no anchor, top,
 * bottom, left and right, each of which is also passed to the shared editors resource set. The
 * static constructor assigns the built-in labels first and then calls InitStaticStrings.
 * Initialize hands the resulting array to the base enum descriptor only when the caller passes no
 * data of its own.
 */
using System;
using System.Text;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors
{
	/// <summary>
	/// Implementiert die Klasse EditorDescriptorAnchor.
	/// </summary>
	public class EditorDescriptorAnchor : EditorDescriptorEnum
	{
		/// <summary>
		/// Display labels shared by every instance; the numeric suffix of each name gives its
		/// position in the default array built by Initialize.
		/// </summary>
		private static string ELT_EditorDescriptors_EditorDescriptorAnchor_451_0_kein;
		private static string ELT_EditorDescriptors_EditorDescriptorAnchor_451_1_oben;
		private static string ELT_EditorDescriptors_EditorDescriptorAnchor_451_2_unten;
		private static string ELT_EditorDescriptors_EditorDescriptorAnchor_451_3_links;
		private static string ELT_EditorDescriptors_EditorDescriptorAnchor_451_4_rechts;

		static EditorDescriptorAnchor()
		{
			ELT_EditorDescriptors_EditorDescriptorAnchor_451_0_kein = "Kein";
			ELT_EditorDescriptors_EditorDescriptorAnchor_451_1_oben = "Oben";
			ELT_EditorDescriptors_EditorDescriptorAnchor_451_2_unten = "Unten";
			ELT_EditorDescriptors_EditorDescriptorAnchor_451_3_links = "Links";
			ELT_EditorDescriptors_EditorDescriptorAnchor_451_4_rechts = "Rechts";
			// Runs after the defaults are set, so every field already holds a label when it is
			// passed by ref to the resource helper.
			InitStaticStrings();
		}

		private static void InitStaticStrings()
		{
			ResourceManager lResourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

			ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorAnchor_451_0_kein", ref ELT_EditorDescriptors_EditorDescriptorAnchor_451_0_kein);
			ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorAnchor_451_1_oben", ref ELT_EditorDescriptors_EditorDescriptorAnchor_451_1_oben);
			ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorAnchor_451_2_unten", ref ELT_EditorDescriptors_EditorDescriptorAnchor_451_2_unten);
			ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorAnchor_451_3_links", ref ELT_EditorDescriptors_EditorDescriptorAnchor_451_3_links);
			ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorAnchor_451_4_rechts", ref ELT_EditorDescriptors_EditorDescriptorAnchor_451_4_rechts);
		}

		#region Overrides von EditorDescriptor

		protected override void Initialize(Type AType, object value, object data)
		{
			// Caller-supplied data takes precedence; the built-in list is used only when data is
			// null.
			if (data == null)
			{
				data = new string[]
				{ 
					ELT_EditorDescriptors_EditorDescriptorAnchor_451_0_kein,
					ELT_EditorDescriptors_EditorDescriptorAnchor_451_1_oben,
					ELT_EditorDescriptors_EditorDescriptorAnchor_451_2_unten,
					ELT_EditorDescriptors_EditorDescriptorAnchor_451_3_links,
					ELT_EditorDescriptors_EditorDescriptorAnchor_451_4_rechts
				};
			}
			base.Initialize(AType, value, data);

			// Set after base.Initialize, so this value, not anything the base assigns, is what
			// remains once initialisation ends.
			SystemEditorPriority = false;
		}

		#endregion
	}
}
