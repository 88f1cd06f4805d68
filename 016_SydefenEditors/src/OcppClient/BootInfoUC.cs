/*
 * Edits a boot info record inside a popup. Setting EditValue stores a clone of the given record,
 * or a new empty record when given null, and copies its fields into the text boxes. OK copies
 * every box back into that held record and closes the owning popup. Cancel closes the popup
 * without copying anything, so the held record keeps its earlier values. OwnerEdit must be
 * assigned before either button is clicked.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.OcppClient
  {
  public partial class BootInfoUC : UserControl
    {
    public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

    public BootInfoUC()
      {
      InitializeComponent();
      }

    private Definitions.OcppClient.BootInfo Config = new Sydefen.Definitions.OcppClient.BootInfo();
    public Sydefen.Definitions.OcppClient.BootInfo EditValue
      {
      get
        {
        return Config;
        }
      set
        {
        if (value != null)
          {
          // The result of Clone is held instead of the caller's object, so the writes made by OK
          // land in that clone.
          Config = (Definitions.OcppClient.BootInfo)value.Clone();
          }
        else
          {
          Config = new Definitions.OcppClient.BootInfo();
          }
        FillControl();
        }
      }

    private void FillControl()
      {
      textEdit_ChargeBoxSerialNumber.Text = Config.ChargeBoxSerialNumber;
      textEdit_ChargePointModel.Text = Config.ChargePointModel;
      textEdit_ChargePointSerialNumber.Text = Config.ChargePointSerialNumber;
      textEdit_ChargePointVendor.Text = Config.ChargePointVendor;
      textEdit_FirmwareVersion.Text = Config.FirmwareVersion;
      textEdit_Iccid.Text = Config.Iccid;
      textEdit_Imsi.Text = Config.Imsi;
      textEdit_MeterSerialNumber.Text = Config.MeterSerialNumber;
      textEdit_MeterType.Text = Config.MeterType;
      }


    /// <summary>
    /// The EditValue getter returns this same Config object, so a caller reading EditValue after
    /// the popup closes sees these edits.
    /// </summary>
    private void button_OK_Click(object sender, EventArgs e)
      {
      Config.ChargeBoxSerialNumber = Convert.ToString(textEdit_ChargeBoxSerialNumber.Text);
      Config.ChargePointModel = Convert.ToString(textEdit_ChargePointModel.Text);
      Config.ChargePointSerialNumber = Convert.ToString(textEdit_ChargePointSerialNumber.Text);
      Config.ChargePointVendor = Convert.ToString(textEdit_ChargePointVendor.Text);
      Config.FirmwareVersion = Convert.ToString(textEdit_FirmwareVersion.Text);
      Config.Iccid = Convert.ToString(textEdit_Iccid.Text);
      Config.Imsi = Convert.ToString(textEdit_Imsi.Text);
      Config.MeterSerialNumber = Convert.ToString(textEdit_MeterSerialNumber.Text);
      Config.MeterType = Convert.ToString(textEdit_MeterType.Text);

      OwnerEdit.ClosePopup();
      }

    private void button_Cancel_Click(object sender, EventArgs e)
      {
      OwnerEdit.CancelPopup();
      }
    }
  }
