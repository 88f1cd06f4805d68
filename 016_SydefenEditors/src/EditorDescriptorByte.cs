using System;

using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors
{
	/// <summary>
	/// Summary description for EditorDescriptorByte.
	/// </summary>
	public class EditorDescriptorByte : EditorDescriptor
	{
		/// <summary>
		/// Übernehme den Wert
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override object ConvertValue(object value)
		{
			// The spin editor delivers decimal; decimal.ToByte throws OverflowException outside
			// 0..255 and truncates fractions.
			if (value is decimal)
				value = decimal.ToByte((decimal)value);

			// Byte.Parse throws on text that is not a whole number within 0..255.
			if (value is string)
				value = Byte.Parse((string) value);
			
			return value;
		}

		/// <summary>
		/// Initialisierung des ByteEditors
		/// </summary>
		/// <param name="AType"></param>
		/// <param name="value"></param>
		/// <param name="data"></param>
		protected override void Initialize(System.Type AType,object value,object data)
		{
			// Base initialisation runs first; the settings below then replace its editor and
			// change mode.
			base.Initialize(AType, value, data);

			/// direkte Änderung
			ImmediateChange = false;

			/// Editor wird SpinEdit
			RepositoryItemSpinEdit re = new RepositoryItemSpinEdit();
			/// maximal möglich: Byte
			re.MaxValue = 255;
			/// minimal möglich: Byte
			re.MinValue = 0;
			/// kein Fließkommawert
			re.IsFloatValue = false;
			/// vertikale Spin-Buttons
			re.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
			// The handler is attached to this repository item, so Dispose must detach from the
			// same Editor instance.
			Editor = re;
			/// wenn neuer Wert eintrifft, Editor übernehmen
			Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
		}

		/// <summary>
		/// Auswerteorutine für Änderungen im Spin-Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Posts each spin step into the grid at once; without a container there is nothing
				// to post to.
				if (EditorContainer != null)
				{
					EditorContainer.PostEditor();
				}
			}

			catch (Exception ex)
			{
				// Posting failures are only logged so a bad value does not break the editor event.
				SimpleTrace.Warning(ex.ToString());
			}
		}

		/// <summary>
		/// wenn Editor nicht mehr benötigt wird...
		/// </summary>
		public override void Dispose()
		{
			// Detaches before base disposal so the repository item no longer calls back into a
			// disposed descriptor.
			if (Editor != null)
				Editor.EditValueChanged -= new EventHandler(this.EditValueChanged);

			base.Dispose();
		}
	}
}
