/*
 * Binds an effect data object to a tabbed editor for shadow, glow and reflection settings.
 * Initialize pushes the object's values into the controls and makes it the live object; each
 * control handler then writes its value back into that same object and raises OnEffectDataChanged
 * with it, unless _Initializing is set. EditValue wraps this in clones: the setter edits a copy of
 * the value it is given, and the getter returns a copy of the live object. Opacities are held as
 * fractions from 0 to 1 and shown as whole percentages.
 */
#region

using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using DDD = Sydefen.Definitions.SimpleTrace;

#endregion

namespace Sydefen.Editors.EffectEditor;

public partial class EffectEditorUserControl : XtraUserControl, IEffectEditor
{
    /// <summary>
    /// The live object that every handler writes into and that OnEffectDataChanged passes out;
    /// Initialize replaces it by reference, so whoever passed an object to Initialize sees the
    /// edits directly.
    /// </summary>
    private SydefenEffectData sydefenEffectData;
    /// <summary>
    /// Holds the clone taken by the EditValue setter; the getter repoints it at the live object
    /// before copying.
    /// </summary>
    private SydefenEffectData _SydefenEffectData;

    public PopupContainerEdit OwnerEdit;
    /// <summary>
    /// True while Initialize sets the controls, so the change events those assignments raise still
    /// update the data but don't notify listeners.
    /// </summary>
    private bool _Initializing;


    public EffectEditorUserControl()
    {
        InitializeComponent();
        
        // Gives the handlers an object to write into before Initialize or EditValue is first
        // called; Initialize replaces it.
        sydefenEffectData = new SydefenEffectData();
        sydefenEffectData.GlowDirection = 0;
        sydefenEffectData.GlowDepth = 0;
    }


    #region IEffectEditor Members

    public SydefenEffectData EditValue
    {
        get
        {
            FillDataFromControl(ref _SydefenEffectData);
            // Returns a clone, so changes the caller makes don't reach the object the controls are
            // still editing.
            return (SydefenEffectData)_SydefenEffectData.Clone();
        }
        set
        {
            // A null value resets the editor to a fresh default effect rather than failing.
            if (value != null)
                _SydefenEffectData = (SydefenEffectData)value.Clone();
            else
                _SydefenEffectData = new SydefenEffectData(); ;
            FillControl(_SydefenEffectData);
        }
    }


    private void FillControl(SydefenEffectData eed)
    {
        Initialize(eed);
    }


    private void FillDataFromControl(ref SydefenEffectData eed)
    {
        eed = GetEffect();
    }

    public void Initialize(SydefenEffectData sydefenEffect)
    {
        try
        {
            _Initializing = true;

            // Assigned before any control is set, because setting a control fires its handler,
            // which writes into this field; in the other order the handlers would alter the
            // previous object. Values therefore round-trip: opacity 0.4 sets the slider to 40,
            // whose handler writes back 40 / 100 = 0.4.
            sydefenEffectData = sydefenEffect;

            if (sydefenEffect.IsShadowOn)
                this.chkIsShadowOn.Checked = true;
            else
                this.chkIsShadowOn.Checked = false;

            this.colorShadow.Color = System.Drawing.Color.FromArgb(
                sydefenEffect.ShadowColor.A,
                sydefenEffect.ShadowColor.R,
                sydefenEffect.ShadowColor.G,
                sydefenEffect.ShadowColor.B);

            // The cast truncates toward zero, so a direction of 12.7 is shown, and stored back, as
            // 12.
            this.tbarShadowDirection.Value = (int)sydefenEffect.ShadowDirection;
            this.tbarShadowDepth.Value = (int)sydefenEffect.ShadowDepth;
            this.tbarShadowBlurRadius.Value = (int)sydefenEffect.ShadwoBlurRadius;

            try
            {
                // Fractions become whole percentages, e.g. 0.25 * 100 = 25; Convert.ToInt32 throws
                // OverflowException for NaN or for values beyond the int range, which is logged so
                // the remaining settings still load.
                this.tbarShadowOpacity.Value = Convert.ToInt32(sydefenEffect.ShadowOpacity * 100);
            }
            catch (OverflowException ex)
            {
                DDD.Warning(ex.ToString());
            }


            if (sydefenEffect.IsGlowOn)
                this.chkIsGlowOn.Checked = true;
            else
                this.chkIsGlowOn.Checked = false;


            this.colorGlow.Color = System.Drawing.Color.FromArgb(
                sydefenEffect.GlowColor.A,
                sydefenEffect.GlowColor.R,
                sydefenEffect.GlowColor.G,
                sydefenEffect.GlowColor.B);

            this.tbarGlowBlurRadius.Value = (int)sydefenEffect.GlowBlurRadius;
            try
            {
                this.tbarGlowOpacity.Value = Convert.ToInt32(sydefenEffect.GlowOpacity * 100);
            }
            catch (OverflowException ex)
            {
                DDD.Warning(ex.ToString());
            }


            if (sydefenEffect.IsRefelectionOn)
                this.chkIsRefelectionOn.Checked = true;
            else
                this.chkIsRefelectionOn.Checked = false;

            this.tbarReflectionDistance.Value = (int)sydefenEffect.ReflectionDistance;
            try
            {
                this.tbarReflectionOpacity.Value = Convert.ToInt32(sydefenEffect.ReflectionOpacity * 100);
            }
            catch (OverflowException ex)
            {
                DDD.Warning(ex.ToString());
            }
        }
        catch (Exception ex)
        {
            // Any other failure is logged and the controls not yet reached keep their old values;
            // finally clears the flag so later user edits notify again.
            DDD.Warning(ex.ToString());
        }
        finally
        {
            _Initializing = false;
        }
    }


    #endregion

    public SydefenEffectData GetEffect()
    {
        return sydefenEffectData;
    }

    public void EffectDataChanged()
    {
        if (!_Initializing)
        {
            if (this.OnEffectDataChanged != null)
            {
                // Listeners receive the live object itself, not a copy.
                this.OnEffectDataChanged(this.sydefenEffectData);
            }
        }
    }

    #region Event

    public event EffectDelegate OnEffectDataChanged;

    #endregion

    private void chkIsShadowOn_CheckedChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.IsShadowOn = this.chkIsShadowOn.Checked;
        EffectDataChanged();
    }

    private void colorShadow_EditValueChanged(object sender, EventArgs e)
    {
        // Converts the WinForms colour to a WPF colour channel by channel, keeping alpha.
        this.sydefenEffectData.ShadowColor = System.Windows.Media.Color.FromArgb(this.colorShadow.Color.A, this.colorShadow.Color.R, this.colorShadow.Color.G, this.colorShadow.Color.B);
        EffectDataChanged();
    }

    private void tbarShadowDirection_ValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.ShadowDirection = this.tbarShadowDirection.Value;
        EffectDataChanged();
    }

    private void tbarShadowDepth_ValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.ShadowDepth = this.tbarShadowDepth.Value;
        EffectDataChanged();
    }

    private void tbarShadowBlurRadius_ValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.ShadwoBlurRadius = this.tbarShadowBlurRadius.Value;
        EffectDataChanged();
    }

    private void tbarShadowOpacity_ValueChanged(object sender, EventArgs e)
    {
        // Divides by 100d to get a floating-point result: slider 75 stores 0.75, whereas integer
        // division would give 0.
        this.sydefenEffectData.ShadowOpacity = this.tbarShadowOpacity.Value / 100d;
        EffectDataChanged();
    }



    private void chkIsGlowOn_CheckedChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.IsGlowOn = this.chkIsGlowOn.Checked;
        EffectDataChanged();
    }

    private void colorGlow_EditValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.GlowColor = System.Windows.Media.Color.FromArgb(
            this.colorGlow.Color.A,
            this.colorGlow.Color.R,
            this.colorGlow.Color.G,
            this.colorGlow.Color.B);
        EffectDataChanged();
    }

    private void tbarGlowOpacity_ValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.GlowOpacity = this.tbarGlowOpacity.Value / 100d;
        EffectDataChanged();
    }

    private void tbarGlowBlurRadius_ValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.GlowBlurRadius = this.tbarGlowBlurRadius.Value;
        EffectDataChanged();
    }


    private void chkIsRefelectionOn_CheckedChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.IsRefelectionOn = this.chkIsRefelectionOn.Checked;
        EffectDataChanged();
    }

    private void tbarReflectionOpacity_EditValueChanged(object sender, EventArgs e)
    {
        this.sydefenEffectData.ReflectionOpacity = this.tbarReflectionOpacity.Value / 100d;
        EffectDataChanged();
    }

    private void tbarReflectionDistance_EditValueChanged(object sender, EventArgs e)
    {
        // The designer limits this slider to 1 through 200, so the distance read from it is never
        // 0.
        this.sydefenEffectData.ReflectionDistance = this.tbarReflectionDistance.Value;
        EffectDataChanged();
    }
}
