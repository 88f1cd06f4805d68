/*
 * Edits doubles in a spin editor bounded by MinValue and MaxValue, and clamps converted values
 * into the same range. Subclasses set the protected bounds before calling base Initialize, as
 * EditorDescriptorDoubleGtEqOne does for a minimum of 1.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
  public class EditorDescriptorDoubleRange : EditorDescriptor
  {
      protected double m_MinValue = double.MinValue;

      public double MinValue
      {
          get { return m_MinValue; }
      }


      protected double m_MaxValue = double.MaxValue;

      public double MaxValue
      {
          get { return m_MaxValue; }
      }


      /// <summary>
      /// Decimal and string inputs become double first, and Double.Parse uses the current culture.
      /// Other types pass through unclamped. For example, with a minimum of 1, the value 0.5
      /// becomes 1 and 7 stays 7.
      /// </summary>
      protected override object ConvertValue(object value)
      {
          if (value is decimal)
          {
              value = Decimal.ToDouble((decimal)value);
          }
          if (value is string)
          {
              value = Double.Parse((string)value);
          }
          if (value is double)
          {
              if ((double)(value) > m_MaxValue)
              {
                  value = m_MaxValue;
              }
              else if ((double)(value) <= m_MinValue)
              {
                  value = m_MinValue;
              }
          }
          return value;
      }

      protected override void Initialize(System.Type AType, object value, object data)
      {
          base.Initialize(AType, value, data);
          ImmediateChange = false;

          RepositoryItemSpinEdit item = new RepositoryItemSpinEdit();
          item.IsFloatValue = true;
          item.SpinStyle = SpinStyles.Vertical;

          // double.MinValue and double.MaxValue lie outside the decimal range, so a direct cast
          // would overflow. The limits fall back to decimal.MinValue and decimal.MaxValue instead.
          item.MinValue = m_MinValue <= (double)decimal.MinValue ? decimal.MinValue : (decimal)m_MinValue;
          item.MaxValue = m_MaxValue >= (double)decimal.MaxValue ? decimal.MaxValue : (decimal)m_MaxValue;
          Editor = item;
      }
  }

  public class EditorDescriptorDoubleGtEqOne : EditorDescriptorDoubleRange  
  {
      protected override void Initialize(System.Type AType, object value, object data)
      {
          // The bounds must be set before base.Initialize, which copies them into the spin editor.
          m_MinValue = 1;
          m_MaxValue = double.MaxValue;
          base.Initialize(AType, value, data);
      }
  }
}
