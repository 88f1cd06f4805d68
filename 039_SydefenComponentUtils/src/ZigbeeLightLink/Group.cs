using Sydefen.Utils.ColorTools;
using System;
using System.Collections;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
	/// <summary>
	/// Class mapping the group definition as state and other attributes
	/// </summary>
	public class Group
	{
		/// <summary>
		/// Name of the group
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// internal number of the group
		/// </summary>
		private int Number;

		/// <summary>
		/// Type of the group
		/// </summary>
		public string Type;

		#region group state variables
		/// <summary>
		/// Last activated alert
		/// </summary>
		public string Alert;

		/// <summary>
		/// Last activated effect
		/// </summary>
		public string Effect;

		/// <summary>
		/// Last activated colormode
		/// </summary>
		public string ColorMode;

		/// <summary>
		/// lights of the group, separated by semicolons
		/// </summary>
		public string Lights;

		/// <summary>
		/// active scene number
		/// </summary>
		public int ActiveScene;

		/// <summary>
		/// are alllights of the group on
		/// </summary>
		public string AllLightsOn;

		/// <summary>
		/// is any of the lights on
		/// </summary>
		public string AnyLightOn;

		/// <summary>
		///Shall the last group brightness be sent again with the on command 
		/// </summary>
		public bool SendLastGroupBrightnesWithOnCommand = true;

		/// <summary>
		/// true when on state has changed
		/// </summary>
		public bool StateChanged = true;

		/// <summary>
		/// State of the group
		/// </summary>
		public bool? State { get; set; }

		/// <summary>
		/// Brightness of the group
		/// </summary>
		public double? Brightness { get; set; }

		/// <summary>
		/// CIEx value of the group
		/// </summary>
		public double? CIEx { get; set; }

		/// <summary>
		/// CIEy value of the group
		/// </summary>
		public double? CIEy { get; set; }

		/// <summary>
		/// CIEY brightness part of the group
		/// </summary>
		public double CIEY { get; set; }
		/// <summary>
		/// Red part of the group
		/// </summary>
		public byte Red;

		/// <summary>
		/// Green part of the Groups
		/// </summary>
		public byte Green;

		/// <summary>
		/// Blue part of the group
		/// </summary>
		public byte Blue;
		#endregion

		#region functions for internal use
		/// <summary>
		/// true when the CIExy values need an update
		/// </summary>
		private bool CIExyChanged;

		/// <summary>
		/// set true to generate a hue send message
		/// </summary>
		private bool HueChanged;

		/// <summary>
		/// Set true to generate a saturation send message 
		/// </summary>
		private bool SatChanged;

		/// <summary>
		/// Set true to generate a brightness send message 
		/// </summary>
		private bool BriChanged;

		/// <summary>
		/// Set true to generate a color temperature send message 
		/// </summary>
		private bool ColorTemperatureChanged;

		/// <summary>
		/// transitiontime for the change
		/// </summary>
		private int? TransitionTime;

		/// <summary>
		/// the last time the group json states where send as command
		/// </summary>
		public int _LastSendCommandTimeStamp;
		#endregion

		/// <summary>
		/// Last reported x value from deConz
		/// </summary>
		public double? LastReportedX { get; set; }

		/// <summary>
		/// Last reported y value from deConz
		/// </summary>
		public double? LastReportedY { get; set; }

		/// <summary>
		/// Last reported brightness from deConz
		/// </summary>
		public double? LastReportedBri { get; set; }

		/// <summary>
		/// Hue degreee of the group
		/// </summary>
		public double? Hue { get; set; }

		/// <summary>
		/// Saturation of the group
		/// </summary>
		public double? Saturation { get; set; }

		/// <summary>
		/// colortemperature of the group
		/// </summary>
		public double? ColorTemperature { get; set; }

		/// <summary>
		/// color temperature of the group
		/// </summary>
		public int ct = -1;

		/// <summary>
		/// Constructor setting all variables
		/// </summary>
		/// <param name="number">Number</param>
		/// <param name="name">name</param>
		/// <param name="state">state</param>
		/// <param name="hue">Hue</param>
		/// <param name="sat">saturatino</param>
		/// <param name="bri">brightness</param>
		/// <param name="CIEx">x value</param>
		/// <param name="CIEy">y value</param>
		/// <param name="CIEY">CIEY brightness</param>
		/// <param name="ct">color temperature</param>
		public Group(int number, string name, bool state, double hue, double sat, double bri, double CIEx, double CIEy, double CIEY, int ct)
		{
			CIExyChanged = false;
			Number = number;
			Name = name;
			State = state;
			Hue = hue;
			Saturation = sat;
			Brightness = bri;
			this.CIEx = CIEx;
			this.CIEy = CIEy;
			this.CIEY = CIEY;
			this.ct = ct;
			// Derives RGB from x and y only; the CIEY argument is not passed into this conversion.
			ColorSpaceCIE.xyY2rgb(new xyYPoint(CIEx, CIEy), out Red, out Green, out Blue);
		}

		/// <summary>
		/// Constructor setting all variables
		/// </summary>
		/// <param name="number">Number</param>
		/// <param name="name">name</param>
		/// <param name="state">state</param>
		/// <param name="bri">brightness</param>
		public Group(int number, string name, bool? state, double? bri)
		{
			CIExyChanged = false;
			Number = number;
			Name = name;
			State = state;
			Brightness = bri;
		}

		/// <summary>
		/// Constructor setting all variables
		/// </summary>
		/// <param name="number">Number</param>
		/// <param name="name">name</param>
		/// <param name="state">state</param>
		/// <param name="hue">hue</param>
		/// <param name="sat">saturation</param>
		/// <param name="bri">brightness</param>
		/// <param name="ct">colortemperature</param>
		public Group(int number, string name, bool state, double hue, double sat, double bri, int ct)
		{
			CIExyChanged = false;
			Number = number;
			Name = name;
			State = state;
			Hue = hue;
			Saturation = sat;
			Brightness = bri;
			this.ct = ct;
		}

		/// <summary>
		/// Constructor setting all variables
		/// </summary>
		/// <param name="number">Humber</param>
		/// <param name="name">name</param>
		/// <param name="state">state</param>
		/// <param name="r">red</param>
		/// <param name="g">green</param>
		/// <param name="b">blue</param>
		/// <param name="bri">brigjtness</param>
		public Group(int number, string name, bool state, byte r, byte g, byte b, double bri)
		{
			// Colour given as RGB is marked as changed so that the next GetJson sends "xy".
			CIExyChanged = true;
			Number = number;
			Name = name;
			State = state;
			Brightness = bri;
			Red = r;
			Green = g;
			Blue = b;
			xyYPoint col = ColorSpaceCIE.rgb2xyY(r, g, b);
			// The xy point is adjusted for the "group" model before storage, so CIEx/CIEy can
			// differ from the raw RGB conversion.
			col = ColorSpaceCIE.xyBriForModel(col, "group");
			CIEx = col.X;
			CIEy = col.Y;
			CIEY = col.Bri;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public Group()
		{

		}
		/// <summary>
		/// Get the group number
		/// </summary>
		/// <returns>the number of the group</returns>
		public int GetGroupNumber()
		{
			return Number;
		}

		/// <summary>
		/// Set the on state of the light
		/// </summary>
		/// <param name="on">on</param>
		public void SetOn(bool on)
		{
			StateChanged = true;
			this.State = on;
		}

		/// <summary>
		/// Set the hue value
		/// </summary>
		/// <param name="hue">hue in degree (0..360)</param>
		public void SetHue(double hue)
		{
			HueChanged = true;
			Hue = hue;
		}

		/// <summary>
		/// Set the Saturation value
		/// </summary>
		/// <param name="sat">saturation (0..1)</param>
		public void SetSaturation(double sat)
		{
			SatChanged = true;
			Saturation = sat;
		}

		/// <summary>
		/// Set the color temperature value
		/// </summary>
		/// <param name="ct">ct temperature in Kelvin (no percent value)</param>
		public void SetColorTemperature(double ct)
		{
			ColorTemperatureChanged = true;
			ColorTemperature = ct;
		}

		/// <summary>
		/// Set the brightness value
		/// </summary>
		/// <param name="bri">brightness (0..1)</param>
		public void SetBrightness(double bri)
		{
			BriChanged = true;
			Brightness = bri;
		}

		/// <summary>
		/// Set the red value of the light.
		/// This will influence the other color values
		/// </summary>
		/// <param name="value">red value</param>
		public void SetR(byte value)
		{
			Red = value;
			CIExyChanged = true;
			// Recomputed from all three channels, so the current Green and Blue are part of the
			// result.
			xyYPoint col = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
			col = ColorSpaceCIE.xyBriForModel(col, "group");
			this.CIEx = col.X;
			this.CIEy = col.Y;
			this.CIEY = col.Bri;
		}

		/// <summary>
		/// Set the green value of the light.
		/// This will influence the other color values
		/// </summary>
		/// <param name="value">green value</param>

		public void SetG(byte value)
		{
			Green = value;
			CIExyChanged = true;
			xyYPoint col = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
			col = ColorSpaceCIE.xyBriForModel(col, "group");
			this.CIEx = col.X;
			this.CIEy = col.Y;
			this.CIEY = col.Bri;
		}

		/// <summary>
		/// Set the blue value of the light.
		/// This will influence the other color values
		/// </summary>
		/// <param name="value">blue value</param>
		public void SetB(byte value)
		{
			Blue = value;
			CIExyChanged = true;
			xyYPoint col = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
			col = ColorSpaceCIE.xyBriForModel(col, "group");
			this.CIEx = col.X;
			this.CIEy = col.Y;
			this.CIEY = col.Bri;
		}

		/// <summary>
		/// Set CIExyY values of the light.
		/// This can be done only when the light can submit this color space
		/// </summary>
		/// <param name="x">CIEx value</param>
		/// <param name="y">CIEy value</param>
		/// <param name="Y">CIEY value</param>
		/// <param name="setAsInternalUpdated"></param>
		public void SetxyY(double x, double y, double Y, bool setAsInternalUpdated = false)
		{
			// With false, the colour is stored locally but not sent by the next GetJson; this
			// suits values that were reported rather than commanded.
			if (setAsInternalUpdated)
			{ CIExyChanged = true; }
			CIEx = x;
			CIEy = y;
			CIEY = Y;
			byte r;
			byte g;
			byte b;
			ColorSpaceCIE.xyY2rgb(new xyYPoint(x, y, Y), out r, out g, out b);
			Red = r;
			Green = g;
			Blue = b;
		}

		/// <summary>
		/// Get the rgb color of the light
		/// </summary>
		/// <param name="r">red</param>
		/// <param name="g">green</param>
		/// <param name="b">blue</param>
		public void GetRgb(out byte r, out byte g, out byte b)
		{
			r = 0;
			g = 0;
			b = 0;
			// Without both x and y the output stays black (0,0,0).
			if (CIEx != null)
			{
				if (CIEy != null)
				{
					ColorSpaceCIE.xyY2rgb(new xyYPoint((double)CIEx, (double)CIEy, this.CIEY), out r, out g, out b);
				}
			}
		}

		/// <summary>
		/// set the transition time for the change
		/// </summary>
		/// <param name="timeMilli">time int milliseconds</param>
		public void SetTransitionTime(int timeMilli)
		{
			// Stored unconverted and sent as "transitiontime": the caller gives the gateway's unit,
			// tenths of a second (the component's property ranges 0 to 20).
			this.TransitionTime = timeMilli;
		}
		/// <summary>
		/// Get the transition time
		/// </summary>
		/// <returns>the time in milliseconds</returns>
		public int? GetTransitionTime()
		{
			return this.TransitionTime;
		}
		/// <summary>
		/// Get a group as json string
		/// </summary>
		/// <returns>the json string</returns>
		public string GetJson()
		{
			// The timestamp is taken on every call, even when no parameters are produced.
			this._LastSendCommandTimeStamp = Environment.TickCount;
			ArrayList parameters = new System.Collections.ArrayList();
			if (StateChanged)
			{ parameters.Add("\"on\": " + ((State == true) ? "true" : "false")); }
			// Brightness is also resent when the group is switched on, so turning on restores the
			// last brightness.
			if (Brightness != null && (BriChanged || (this.SendLastGroupBrightnesWithOnCommand && this.StateChanged == true && this.State == true)))
			{
				// Maps 0..1 to 0..255; for example, 0.5 gives 128, and 1.0 would give 256 and is
				// clamped to 255.
				double valBri = Math.Round(((double)Brightness) * 256.0);
				if (valBri > 255) { valBri = 255; }
				parameters.Add("\"bri\": " + valBri.ToString());
			}
			if (this.ColorTemperature != null && this.ColorTemperatureChanged)
			{
				// Converts Kelvin to mired; for example, 4000 K gives 250. A value of 0 gives
				// infinity, and its cast to UInt32 is undefined.
				double valCt = 1000000.0 / (double)(this.ColorTemperature);
				parameters.Add("\"ct\": " + ((UInt32)(valCt)).ToString());
			}
			if ((CIEx != null && CIExyChanged) || HueChanged || SatChanged)
			{
				if (CIEx != null && CIEy != null && CIExyChanged)
				{
					// Rounded to three decimals, and a decimal comma from the culture is replaced
					// so that the JSON number stays valid.
					parameters.Add("\"xy\":[" + Math.Round((double)CIEx, 3).ToString().Replace(",", ".") + "," + Math.Round((double)CIEy, 3).ToString().Replace(",", ".") + "]");
				}
				else
				{
					if (Hue != null && HueChanged)
					{
						// Maps degrees to 0..65535; for example, 180 gives 32768.
						double valHue = Math.Round((double)Hue / 360.0 * 65535.0);
						if (valHue > 65535) { valHue = 65535; }
						parameters.Add("\"hue\":" + valHue.ToString());
					}
					if (Saturation != null && SatChanged)
					{
						double valSat = Math.Round((double)Saturation * 256.0);
						if (valSat > 255) { valSat = 255; }
						parameters.Add("\"sat\":" + valSat.ToString());
					}
				}
			}
			if (TransitionTime != null)
				parameters.Add("\"transitiontime\": " + TransitionTime);
			// All change flags are cleared, so a second call only sends transitiontime if one was
			// set.
			StateChanged = CIExyChanged = BriChanged = HueChanged = SatChanged = ColorTemperatureChanged = false;
			return "{" + String.Join(", ", parameters.ToArray()) + "}";

		}

	}
}
