using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    /// <summary>
    /// What the other parts of the component call and no part holds: the current forecast power and
    /// energy of today, and the diagram of a day's forecast (a PNG file whose path goes out on the
    /// day's data point).
    /// </summary>
    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Sends the forecast power at this moment (the simulated time when the time simulation is
        /// on), between the two forecast points around it, and the energy forecast up to the last
        /// point before it (W, Wh).
        /// </summary>
        private void UpdateCurrentData()
        {
            if (_lastForecast == null || _lastForecast.Result == null || _lastForecast.Result.Watts == null)
            {
                return;
            }
            DateTime now = TimeSimulation_Mode ? TimeSimulation_Time : DateTime.Now;
            SortedDictionary<DateTime, long> watts = GetForecastForDay(_lastForecast.Result.Watts, (now.Date - DateTime.Now.Date).Days, 0, out DateTime start);
            double power = 0;
            KeyValuePair<DateTime, long>? before = null;
            foreach (KeyValuePair<DateTime, long> point in watts)
            {
                if (point.Key <= now)
                {
                    before = point;
                    power = point.Value;
                }
                else
                {
                    if (before.HasValue)
                    {
                        double part = (now - before.Value.Key).TotalSeconds / (point.Key - before.Value.Key).TotalSeconds;
                        power = before.Value.Value + (point.Value - before.Value.Value) * part;
                    }
                    else
                    {
                        power = 0;
                    }
                    break;
                }
            }
            _spOutPower?.SendValue(power);

            if (_lastForecast.Result.WattHours != null)
            {
                SortedDictionary<DateTime, long> wattHours = GetForecastForDay(_lastForecast.Result.WattHours, (now.Date - DateTime.Now.Date).Days, 0, out start);
                double energy = wattHours.Where(p => p.Key <= now).Select(p => (double)p.Value).LastOrDefault();
                _spOutEnergy?.SendValue(energy);
            }
        }

        /// <summary>
        /// Draws the forecast of the day (0 today) into a PNG file in the temporary folder and sends
        /// its path on the day's data point. Two files a day take turns (evenOdd), so a viewer still
        /// showing the last one does not block the new one. False when the forecast holds no point of
        /// that day.
        /// </summary>
        private bool Plot(int day, bool evenOdd)
        {
            SortedDictionary<DateTime, long> watts = GetForecastForDay(_lastForecast.Result.Watts, day, 0, out DateTime start);
            if (watts.Count == 0)
            {
                return false;
            }
            int width = Math.Max(_Property_ResolutionX, 100);
            int height = Math.Max(_Property_ResolutionY, 100);
            double max = Math.Max(1, watts.Values.Max());
            string folder = Path.Combine(Path.GetTempPath(), "SunForecast");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "SunForecast_" + AutoIncrementID + "_" + day + (evenOdd ? "_a" : "_b") + ".png");

            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Color back = _Property_BackColor != null ? _Property_BackColor.Color : Color.White;
                Color fore = _Property_ForeColor != null ? _Property_ForeColor.Color : Color.Black;
                Color line = _Property_ForecastColor != null ? _Property_ForecastColor.Color : Color.Orange;
                graphics.Clear(back);
                Rectangle area = new Rectangle(40, 20, width - 60, height - 50);
                using (Pen axis = new Pen(fore))
                using (Pen curve = new Pen(line, 2))
                using (Brush text = new SolidBrush(fore))
                using (Font font = new Font(FontFamily.GenericSansSerif, 8))
                {
                    graphics.DrawLine(axis, area.Left, area.Bottom, area.Right, area.Bottom);
                    graphics.DrawLine(axis, area.Left, area.Top, area.Left, area.Bottom);
                    graphics.DrawString(start.ToString("yyyy-MM-dd") + "  max " + max + " W", font, text, area.Left, 2);
                    PointF[] points = watts.Select(p => new PointF(
                        area.Left + (float)((p.Key - start).TotalMinutes / 1440.0 * area.Width),
                        area.Bottom - (float)(p.Value / max * area.Height))).ToArray();
                    if (points.Length > 1)
                    {
                        graphics.DrawLines(curve, points);
                    }
                }
                bitmap.Save(file, ImageFormat.Png);
            }

            SharedProperty sp;
            if (DaylyForcastFileUrlSps != null && DaylyForcastFileUrlSps.TryGetValue(day, out sp))
            {
                sp?.SendValue(file);
            }
            if (day == 0)
            {
                CurrentImage = file;
                CurrentImageDate = start.Date;
            }
            return true;
        }
    }
}
