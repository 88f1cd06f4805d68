/*
 * Holds the localized texts and two value tables for the switch matrix component. The static
 * constructor first assigns German default texts to the static fields and then calls
 * InitStaticStrings. InitStaticStrings opens the ComponentsEIBRes resource set from the assembly
 * that ResUtil returns. It passes each field by reference to ResXHelper.GetString under a key
 * equal to the field name, so a resource entry can replace the default. Each instance starts with
 * two empty Hashtables.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;

using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using Sydefen.CYTEZA.Configuration;

namespace Sydefen.CYTEZA.SwitchMatrix
{
	/// <summary>
	/// Summary description for EIBSwitchMatrix.
	/// </summary>
	[Serializable]
	public class EIBSwitchMatrix
	{
		private static string ELT_EIBSwitchMatrix_EIBSwitchMatrix_974_0___;
		private static string ELT_EIBSwitchMatrix_EIBSwitchMatrix_932_0_mit_hilfe_der_komponente_schaltmatrix_koennen_sie_eine_gruppenadresse_direkt_schalten;
		private static string ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_1_zustandstabelle;
		private static string ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_2_die_zustandstabelle;
		private static string ELT_Title;

		/// <summary>
		/// The defaults must be assigned before InitStaticStrings runs, because each field is
		/// passed by ref and whatever the lookup leaves in it is the text that gets used.
		/// </summary>
		static EIBSwitchMatrix()
		{
			ELT_EIBSwitchMatrix_EIBSwitchMatrix_974_0___ = " * ";
			ELT_EIBSwitchMatrix_EIBSwitchMatrix_932_0_mit_hilfe_der_komponente_schaltmatrix_koennen_sie_eine_gruppenadresse_direkt_schalten = "Mit Hilfe der Komponente 'Schaltmatrix' können Sie eine Gruppenadresse direkt schalten.";
			ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_1_zustandstabelle = "Zustandstabelle";
			ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_2_die_zustandstabelle = "die Zustandstabelle";
			ELT_Title = "TitelDeutsch";
			InitStaticStrings();
		}

		private static void InitStaticStrings()
		{
			ResourceManager resourceManager = new ResourceManager("Sydefen.Resources.ComponentsEIBRes", ResUtil.GetAssembly());
			ResXHelper.GetString(resourceManager, "ELT_EIBSwitchMatrix_EIBSwitchMatrix_974_0___", ref ELT_EIBSwitchMatrix_EIBSwitchMatrix_974_0___);
			ResXHelper.GetString(resourceManager, "ELT_EIBSwitchMatrix_EIBSwitchMatrix_932_0_mit_hilfe_der_komponente_schaltmatrix_koennen_sie_eine_gruppenadresse_direkt_schalten", ref ELT_EIBSwitchMatrix_EIBSwitchMatrix_932_0_mit_hilfe_der_komponente_schaltmatrix_koennen_sie_eine_gruppenadresse_direkt_schalten);
			ResXHelper.GetString(resourceManager, "ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_1_zustandstabelle", ref ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_1_zustandstabelle);
			ResXHelper.GetString(resourceManager, "ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_2_die_zustandstabelle", ref ELT_EIBSwitchMatrix_EIBSwitchMatrix_885_2_die_zustandstabelle);
			ResXHelper.GetString(resourceManager, "ELT_Title", ref ELT_Title);
		}

		/// <summary>
		/// These tables are created per instance and, because the class is marked [Serializable],
		/// they are included whenever an instance is serialized.
		/// </summary>
		private Hashtable _RequestedValues = new Hashtable();
		private Hashtable _SendValues = new Hashtable();

		public EIBSwitchMatrix()
		{
		}
	}
}
