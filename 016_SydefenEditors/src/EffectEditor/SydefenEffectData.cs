/*
 * Holds the reflection, drop shadow and glow settings of an effect editor. Each effect has an on
 * flag and its own numbers, and shadow and glow each also carry a WPF Color. WriteXml writes all
 * fifteen values as attributes of the current element and ReadXml reads them back. Clone copies
 * them into a new instance, and Equals with the == and != operators compares them value by value.
 * ToString reports only the three on/off flags.
 */
using System;
using System.Text;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;

using Sydefen.Definitions.Serialization;

namespace Sydefen.Editors.EffectEditor
{
  // The WPF colours (Sydefen.Editors.Colors is the colour editor's namespace).
  using Colors = System.Windows.Media.Colors;

  /// <summary>
  /// Defaults: reflection off, distance 1, opacity 0.4; shadow off, DimGray, direction 316, depth
  /// 14, blur 19, opacity 1; glow off, DimGray, direction, depth and blur 0, opacity 1.
  /// </summary>
  public class SydefenEffectData : IXmlSerializable, ICloneable
  {
    public SydefenEffectData()
    {
    }

    private bool _IsRefelectionOn;
    public bool IsRefelectionOn
    {
      get
      {
        return _IsRefelectionOn;
      }
      set
      {
        _IsRefelectionOn = value;
      }
    }

    private double _ReflectionDistance = 1;
    public double ReflectionDistance
    {
      get
      {
        return _ReflectionDistance;
      }
      set
      {
        _ReflectionDistance = value;
      }
    }

    private double _ReflectionOpacity = 0.4;
    public double ReflectionOpacity
    {
      get
      {
        return _ReflectionOpacity;
      }
      set
      {
        _ReflectionOpacity = value;
      }
    }

    private bool _IsShadowOn;
    public bool IsShadowOn
    {
      get
      {
        return _IsShadowOn;
      }
      set
      {
        _IsShadowOn = value;
      }
    }

    // A Color, kept as object (DimGray until set): a field of a WPF value type keeps the class
    // from loading where WPF is missing (the server start under Mono registers its serializer).
    private object _ShadowColor;
    public Color ShadowColor
    {
      get
      {
        // An unset field reads as DimGray. Any set, including one from Clone or ReadXml, boxes the
        // Color into the field.
        return _ShadowColor == null ? Colors.DimGray : (Color)_ShadowColor;
      }
      set
      {
        _ShadowColor = value;
      }
    }

    private double _ShadowDirection = 316;
    public double ShadowDirection
    {
      get
      {
        return _ShadowDirection;
      }
      set
      {
        _ShadowDirection = value;
      }
    }

    private double _ShadowDepth = 14.0;
    public double ShadowDepth
    {
      get
      {
        return _ShadowDepth;
      }
      set
      {
        _ShadowDepth = value;
      }
    }

    private double _ShadowBlurRadius = 19.0;
    public double ShadwoBlurRadius
    {
      get
      {
        return _ShadowBlurRadius;
      }
      set
      {
        _ShadowBlurRadius = value;
      }
    }

    private double _ShadowOpacity = 1.0;
    public double ShadowOpacity
    {
      get
      {
        return _ShadowOpacity;
      }
      set
      {
        _ShadowOpacity = value;
      }
    }

    private bool _IsGlowOn;
    public bool IsGlowOn
    {
      get
      {
        return _IsGlowOn;
      }
      set
      {
        _IsGlowOn = value;
      }
    }

    private object _GlowColor; // as _ShadowColor
    public Color GlowColor
    {
      get
      {
        // Reads as DimGray while unset, like ShadowColor.
        return _GlowColor == null ? Colors.DimGray : (Color)_GlowColor;
      }
      set
      {
        _GlowColor = value;
      }
    }


    private double _GlowDirection;
    public double GlowDirection
    {
      get
      {
        return _GlowDirection;
      }
      set
      {
        _GlowDirection = value;
      }
    }

    private double _GlowDepth;
    public double GlowDepth
    {
      get
      {
        return _GlowDepth;
      }
      set
      {
        _GlowDepth = value;
      }
    }

    private double _GlowBlurRadius;
    public double GlowBlurRadius
    {
      get
      {
        return _GlowBlurRadius;
      }
      set
      {
        _GlowBlurRadius = value;
      }
    }

    private double _GlowOpacity = 1.0;
    public double GlowOpacity
    {
      get
      {
        return _GlowOpacity;
      }
      set
      {
        _GlowOpacity = value;
      }
    }




    /// <summary>
    /// Emits three entries, each ending in ';'. For example, reflection off, shadow on and glow off
    /// give "Reflection Off;Shadow On;Glow Off;". Numbers and colors are left out.
    /// </summary>
    public override string ToString()
    {
      StringBuilder result = new StringBuilder();
      if (IsRefelectionOn)
      {
        result.Append("Reflection On");
        result.Append(";");
      }
      else
      {
        result.Append("Reflection Off");
        result.Append(";");
      }
      if (IsShadowOn)
      {
        result.Append("Shadow On");
        result.Append(";");
      }
      else
      {
        result.Append("Shadow Off");
        result.Append(";");
      }
      if (IsGlowOn)
      {
        result.Append("Glow On");
        result.Append(";");
      }
      else
      {
        result.Append("Glow Off");
        result.Append(";");
      }
      return result.ToString();
    }


    #region IXmlSerializable Members

    public System.Xml.Schema.XmlSchema GetSchema()
    {
      // No schema is supplied; IXmlSerializable expects null here.
      return null;
    }

    public void ReadXml(System.Xml.XmlReader reader)
    {
      // Positions the reader on the element so the attribute reads below see its attributes.
      reader.MoveToContent();

      // Each property is assigned whatever XMLRWTools returns for its attribute, even when the
      // attribute is absent, so the constructor defaults do not survive a read.
      IsRefelectionOn = XMLRWTools.ReadBooleanAttribute(reader, "IsRefelectionOn");
      ReflectionDistance = XMLRWTools.ReadDoubleAttribute(reader, "ReflectionDistance");
      ReflectionOpacity = XMLRWTools.ReadDoubleAttribute(reader, "ReflectionOpacity");

      IsShadowOn = XMLRWTools.ReadBooleanAttribute(reader, "IsShadowOn");
      ShadowColor = XMLRWTools.ReadColorAttribute(reader, "ShadowColor");
      ShadowDirection = XMLRWTools.ReadDoubleAttribute(reader, "ShadowDirection");
      ShadowDepth = XMLRWTools.ReadDoubleAttribute(reader, "ShadowDepth");
      // The attribute names must match those in WriteXml exactly, including this one, or stored
      // data stops loading.
      ShadwoBlurRadius = XMLRWTools.ReadDoubleAttribute(reader, "ShadwoBlurRadius");
      ShadowOpacity = XMLRWTools.ReadDoubleAttribute(reader, "ShadowOpacity");

      IsGlowOn = XMLRWTools.ReadBooleanAttribute(reader, "IsGlowOn");
      GlowColor = XMLRWTools.ReadColorAttribute(reader, "GlowColor");
      GlowDirection = XMLRWTools.ReadDoubleAttribute(reader, "GlowDirection");
      GlowDepth = XMLRWTools.ReadDoubleAttribute(reader, "GlowDepth");
      GlowBlurRadius = XMLRWTools.ReadDoubleAttribute(reader, "GlowBlurRadius");
      GlowOpacity = XMLRWTools.ReadDoubleAttribute(reader, "GlowOpacity");

      bool IsEmptyElement = reader.IsEmptyElement;
      // The start tag is consumed only after all attributes are read. This leaves the reader past
      // it, and an empty element is consumed whole.
      reader.ReadStartElement();
    }

    /// <summary>
    /// Writes attributes only, into an element the caller has already started. The names match the
    /// ones ReadXml looks for, so the two lists must change together.
    /// </summary>
    public void WriteXml(System.Xml.XmlWriter writer)
    {

      XMLRWTools.WriteBooleanAttribute(writer, "IsRefelectionOn", IsRefelectionOn);
      XMLRWTools.WriteDoubleAttribute(writer, "ReflectionDistance", ReflectionDistance);
      XMLRWTools.WriteDoubleAttribute(writer, "ReflectionOpacity", ReflectionOpacity);

      XMLRWTools.WriteBooleanAttribute(writer, "IsShadowOn", IsShadowOn);
      XMLRWTools.WriteColorAttribute(writer, "ShadowColor", ShadowColor);
      XMLRWTools.WriteDoubleAttribute(writer, "ShadowDirection", ShadowDirection);
      XMLRWTools.WriteDoubleAttribute(writer, "ShadowDepth", ShadowDepth);
      XMLRWTools.WriteDoubleAttribute(writer, "ShadwoBlurRadius", ShadwoBlurRadius);
      XMLRWTools.WriteDoubleAttribute(writer, "ShadowOpacity", ShadowOpacity);

      XMLRWTools.WriteBooleanAttribute(writer, "IsGlowOn", IsGlowOn);
      XMLRWTools.WriteColorAttribute(writer, "GlowColor", GlowColor);
      XMLRWTools.WriteDoubleAttribute(writer, "GlowDirection", GlowDirection);
      XMLRWTools.WriteDoubleAttribute(writer, "GlowDepth", GlowDepth);
      XMLRWTools.WriteDoubleAttribute(writer, "GlowBlurRadius", GlowBlurRadius);
      XMLRWTools.WriteDoubleAttribute(writer, "GlowOpacity", GlowOpacity);
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      // Copies all fifteen values through the properties. An unset color arrives as DimGray, and
      // Equals reads colors through the same getters, so the clone equals its source.
      SydefenEffectData result = new SydefenEffectData() {
        IsRefelectionOn = this.IsRefelectionOn,
        ReflectionDistance = this.ReflectionDistance,
        ReflectionOpacity = this.ReflectionOpacity,

        IsShadowOn = this.IsShadowOn,
        ShadowColor = this.ShadowColor,
        ShadowDirection = this.ShadowDirection,
        ShadowDepth = this.ShadowDepth,
        ShadwoBlurRadius = this.ShadwoBlurRadius,
        ShadowOpacity = this.ShadowOpacity,
        IsGlowOn = this.IsGlowOn,
        GlowColor = this.GlowColor,
        GlowDirection = this.GlowDirection,
        GlowDepth = this.GlowDepth,
        GlowBlurRadius =this. GlowBlurRadius,
        GlowOpacity = this.GlowOpacity
      };
      return result;
    }

    #endregion

    // comparison operator overload
    public static bool operator ==(SydefenEffectData gi1, SydefenEffectData gi2)
    {
      // Casting to object compares references, so the same instance or two nulls are equal without
      // calling this operator again.
      if ((object)gi1 == (object)gi2)
        return true;
      // Exactly one null gives false; when both are non-null, the values are compared in Equals.
      if ((object)gi1 == null)
        return false;
      if ((object)gi2 == null)
        return false;
      return gi1.Equals(gi2);
    }
    public static bool operator !=(SydefenEffectData gi1, SydefenEffectData gi2)
    {
      // Defined as the negation of ==, so the two operators always agree.
      return ((gi1 == gi2) == false);
    }

    // compares actual values
    public override bool Equals(object obj)
    {
      // Only a SydefenEffectData, or a subclass, is compared by value; null and any other type
      // give false.
      if (obj is SydefenEffectData)
      {
        SydefenEffectData b = obj as SydefenEffectData;
        // Colors are compared with Color's own ==, and doubles with exact ==. A NaN in any double
        // makes Equals false even for the same instance, although == still returns true for it by
        // reference.
        return this.IsRefelectionOn == b.IsRefelectionOn
          && this.IsGlowOn == b.IsGlowOn
          && this.IsShadowOn == b.IsShadowOn
          && this.ReflectionDistance == b.ReflectionDistance
          && this.ReflectionOpacity == b.ReflectionOpacity
          && this.ShadowColor == b.ShadowColor
          && this.ShadowDirection == b.ShadowDirection
          && this.ShadowDepth == b.ShadowDepth
          && this.ShadwoBlurRadius == b.ShadwoBlurRadius
          && this.ShadowOpacity == b.ShadowOpacity
          && this.GlowColor == b.GlowColor
          && this.GlowDirection == b.GlowDirection
          && this.GlowDepth == b.GlowDepth
          && this.GlowBlurRadius == b.GlowBlurRadius
          && this.GlowOpacity == b.GlowOpacity;
      }
      else if (obj==null)
        return false;
      else
        return false;
    }

  }

}
