using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Weather;
using Sydefen.Utils.Weather;
using Forecast = Sydefen.Utils.Weather.WeatherForecastDataDaily;
using Current = Sydefen.Utils.Weather.CurrentWeather;
using Uv = Sydefen.Utils.Weather.UvIndex;

namespace Sydefen.ComponentProvider.Components.Weather
{
    /// <summary>
    /// Weather at a place (WeatherLocation) from OpenWeatherMap through 027's OpenWeatherMapWrapper:
    /// the current weather, the UV index and the daily forecast (today, tomorrow, days 2 to 15) on
    /// their data points, read at the start, every ten minutes (OpenWeatherMap renews its data about
    /// that often; no file names an interval) and on a true value on Update. No file holds an
    /// OpenWeatherMap API key, so the requests go without one (the service refuses them).
    /// IconSetNumber and the map tile settings are kept for the views: no data point of this
    /// component names them. Values the service does not give (a pressure trend, a dew point) are
    /// worked out from it: the trend is the change since the last reading, the dew point is the
    /// Magnus formula's.
    /// </summary>
    public class WeatherComponent : SydefenComponent
    {
        private const int UPDATE_PERIOD_MS = 10 * 60 * 1000;
        private const string API_KEY = "";

        private static readonly string[] CurrentNumbers = { "Air Pressure", "Air Pressure Trend", "Dew Point", "Humidity", "Sensed Temperature", "Temperature", "UV",
            "Viewing Distance", "Wind Direction Degree", "Wind Speed", "Rain", "Snow", "Rain 1h", "Snow 1h", "Sealevel", "Groundlevel", "Clouds" };
        private static readonly string[] CurrentTexts = { "Weather", "Weather Icon", "Weather Icon URL", "Wind Direction" };
        private static readonly string[] DayNumbers = { "Humidity", "Max Temperature", "Min Temperature", "Day Temperature", "Night Temperature", "Eve Temperature",
            "Morning Temperature", "Day Feel Temperature", "Night Feel Temperature", "Eve Feel Temperature", "Morning Feel Temperature", "Rain probability", "Rain", "Snow",
            "Wind Direction Degree", "Wind Velocity", "Temperature", "Preassure", "Clouds" };
        private static readonly string[] DayTexts = { "Weather Icon", "Weather Icon URL", "Weather Trend", "Wind Direction" };
        private static readonly string[] DayDates = { "Date", "Sunrise", "Sunset" };

        private readonly object _Lock = new object();
        private Timer _Timer;
        private double? _LastPressure;
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutLastReceivedWeather;

        #region Properties
        public WeatherLocactionData _Property_Location { get => (WeatherLocactionData)GetValue("WeatherLocation"); set => SetValue("WeatherLocation", value); }
        public bool _Property_MetricUnits { get => (bool)GetValue("Metric Units"); set => SetValue("Metric Units", value); }
        public bool _Property_GermanText { get => (bool)GetValue("GermanText"); set => SetValue("GermanText", value); }
        public bool _Property_UseSystemProxy { get => (bool)GetValue("Use system proxy"); set => SetValue("Use system proxy", value); }
        public int _Property_IconSetNumber { get => (int)GetValue("IconSetNumber"); set => SetValue("IconSetNumber", value); }
        #endregion

        #region Init
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("WeatherLocation", typeof(WeatherLocactionData), new WeatherLocactionData());
            AddProperty("Metric Units", typeof(bool), true);
            AddProperty("GermanText", typeof(bool), false);
            AddProperty("Use system proxy", typeof(bool), false);
            AddProperty("IconSetNumber", typeof(int), 1);
            AddProperty("MapTileX", typeof(uint), (uint)0);
            AddProperty("MapTileY", typeof(uint), (uint)0);
            AddProperty("MapZoom", typeof(uint), (uint)0);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spOutLastReceivedWeather = SharedProperties.AddSharedProperty(GetID, "LastReceivedWeather", typeof(DateTime));
            SharedProperties.AddSharedProperty(GetID, "Update", null, new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Update);
            SharedProperties.AddSharedProperty(GetID, "SpInIconSetNumber", null, new Type[] { typeof(int) }, SPHandler_IconSetNumber);

            foreach (string name in CurrentNumbers) SharedProperties.AddSharedProperty(GetID, "Current " + name, typeof(double));
            foreach (string name in CurrentTexts) SharedProperties.AddSharedProperty(GetID, "Current " + name, typeof(string));
            SharedProperties.AddSharedProperty(GetID, "Observation Date", typeof(DateTime));
            SharedProperties.AddSharedProperty(GetID, "Observation Location", typeof(string));
            for (int day = 0; day < 16; day++)
            {
                foreach (string name in DayNumbers) SharedProperties.AddSharedProperty(GetID, DayName(day, name), typeof(double));
                foreach (string name in DayTexts) SharedProperties.AddSharedProperty(GetID, DayName(day, name), typeof(string));
                foreach (string name in DayDates) SharedProperties.AddSharedProperty(GetID, DayName(day, name), typeof(DateTime));
            }
        }

        /// <summary>
        /// "Today X", "Tomorrow X", then "2 Day X" to "15 Day X", as the descriptions name them.
        /// </summary>
        private static string DayName(int day, string name)
        {
            return (day == 0 ? "Today " : day == 1 ? "Tomorrow " : day.ToString(CultureInfo.InvariantCulture) + " Day ") + name;
        }

        public override void TurnOn()
        {
            base.TurnOn();
            _Timer = new Timer(state => Update(), null, 0, UPDATE_PERIOD_MS);
        }

        public override void TurnOff()
        {
            Timer timer = _Timer;
            _Timer = null;
            if (timer != null)
            {
                timer.Dispose();
            }
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!retVal && GetStoredPropertyType(sInternalPropertyName) != null)
            {
                SetValue(sInternalPropertyName, value);
                retVal = true;
            }
            return retVal;
        }
        #endregion

        #region Handlers
        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Convert.ToBoolean(value is DataPointValue ? (object)((DataPointValue)value).ToBoolean() : value))
            {
                ThreadPool.QueueUserWorkItem(state => Update());
            }
        }

        private void SPHandler_IconSetNumber(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _Property_IconSetNumber = Convert.ToInt32(value);
        }
        #endregion

        #region Reading
        private void Update()
        {
            lock (_Lock)
            {
                try
                {
                    WeatherLocactionData location = _Property_Location ?? new WeatherLocactionData();
                    OpenWeatherMapWrapper owm = new OpenWeatherMapWrapper(location.LocationLatitude, location.LocationLongitude, API_KEY,
                        _Property_GermanText, _Property_MetricUnits, _Property_UseSystemProxy);
                    string response;
                    string error;
                    Current.CurrentWeatherData current;
                    if (owm.GetCurrentWeatherData(out current, out response, out error))
                    {
                        SendCurrent(current);
                        _spOutLastReceivedWeather.SendValue(DateTime.Now);
                    }
                    else
                    {
                        _spOutDebug.SendValue("Current weather not read: " + error);
                    }
                    Uv.UvIndexData uv;
                    if (owm.GetUvIndex(out uv, out response, out error))
                    {
                        Send("Current UV", uv.Value);
                    }
                    Forecast.WeatherForecastDataDaily forecast;
                    if (owm.GetWeatherForecastData(out forecast, out response, out error) && forecast.List != null)
                    {
                        for (int day = 0; day < forecast.List.Length && day < 16; day++)
                        {
                            SendDay(day, forecast.List[day]);
                        }
                    }
                    else
                    {
                        _spOutDebug.SendValue("Forecast not read: " + error);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    _spOutDebug.SendValue(ex.Message);
                }
            }
        }

        private void SendCurrent(Current.CurrentWeatherData w)
        {
            if (w.Main != null)
            {
                Send("Current Air Pressure", w.Main.Pressure);
                Send("Current Air Pressure Trend", _LastPressure.HasValue ? w.Main.Pressure - _LastPressure.Value : 0.0);
                _LastPressure = w.Main.Pressure;
                Send("Current Humidity", w.Main.Humidity);
                Send("Current Dew Point", DewPoint(w.Main.Temp, w.Main.Humidity));
                Send("Current Sensed Temperature", w.Main.FeelsLike);
                Send("Current Temperature", w.Main.Temp);
                Send("Current Sealevel", w.Main.SeaLevel);
                Send("Current Groundlevel", w.Main.GrndLevel);
            }
            Send("Observation Date", FromUnixTime(w.Dt));
            Send("Observation Location", w.Name);
            Send("Current Viewing Distance", (double)w.Visibility);
            if (w.Weather != null && w.Weather.Length > 0)
            {
                Send("Current Weather", w.Weather[0].Description);
                Send("Current Weather Icon", w.Weather[0].Icon);
                Send("Current Weather Icon URL", IconUrl(w.Weather[0].Icon));
            }
            if (w.Wind != null)
            {
                Send("Current Wind Direction", Compass(w.Wind.Deg));
                Send("Current Wind Direction Degree", w.Wind.Deg);
                Send("Current Wind Speed", w.Wind.Speed);
            }
            Send("Current Rain", w.Rain != null ? w.Rain.last3h : 0.0);
            Send("Current Rain 1h", w.Rain != null ? w.Rain.last1h : 0.0);
            Send("Current Snow", w.Snow != null ? w.Snow.last3h : 0.0);
            Send("Current Snow 1h", w.Snow != null ? w.Snow.last1h : 0.0);
            if (w.Clouds != null)
            {
                Send("Current Clouds", w.Clouds.All);
            }
        }

        private void SendDay(int day, Forecast.ForecastElement f)
        {
            Send(DayName(day, "Date"), FromUnixTime(f.Dt));
            Send(DayName(day, "Sunrise"), FromUnixTime(f.Sunrise));
            Send(DayName(day, "Sunset"), FromUnixTime(f.Sunset));
            Send(DayName(day, "Humidity"), (double)f.Humidity);
            if (f.Temp != null)
            {
                Send(DayName(day, "Max Temperature"), f.Temp.Max);
                Send(DayName(day, "Min Temperature"), f.Temp.Min);
                Send(DayName(day, "Day Temperature"), f.Temp.Day);
                Send(DayName(day, "Night Temperature"), f.Temp.Night);
                Send(DayName(day, "Eve Temperature"), f.Temp.Eve);
                Send(DayName(day, "Morning Temperature"), f.Temp.Morn);
                Send(DayName(day, "Temperature"), f.Temp.Day);
            }
            if (f.FeelsLike != null)
            {
                Send(DayName(day, "Day Feel Temperature"), f.FeelsLike.Day);
                Send(DayName(day, "Night Feel Temperature"), f.FeelsLike.Night);
                Send(DayName(day, "Eve Feel Temperature"), f.FeelsLike.Eve);
                Send(DayName(day, "Morning Feel Temperature"), f.FeelsLike.Morn);
            }
            // In percent, as the humidity and clouds.
            Send(DayName(day, "Rain probability"), (f.Pop ?? 0.0) * 100.0);
            Send(DayName(day, "Rain"), f.Rain ?? 0.0);
            Send(DayName(day, "Snow"), f.Snow ?? 0.0);
            if (f.Weather != null && f.Weather.Length > 0)
            {
                Send(DayName(day, "Weather Icon"), f.Weather[0].Icon);
                Send(DayName(day, "Weather Icon URL"), IconUrl(f.Weather[0].Icon));
                Send(DayName(day, "Weather Trend"), f.Weather[0].Description);
            }
            Send(DayName(day, "Wind Direction"), Compass(f.Deg));
            Send(DayName(day, "Wind Direction Degree"), (double)f.Deg);
            Send(DayName(day, "Wind Velocity"), f.Speed);
            Send(DayName(day, "Preassure"), (double)f.Pressure);
            Send(DayName(day, "Clouds"), (double)f.Clouds);
        }

        private void Send(string name, object value)
        {
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(name);
            if (sp != null && value != null)
            {
                sp.SendValue(value);
            }
        }

        private static DateTime FromUnixTime(long seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// OpenWeatherMap's picture of an icon code.
        /// </summary>
        private static string IconUrl(string icon)
        {
            return string.IsNullOrEmpty(icon) ? string.Empty : "http://openweathermap.org/img/w/" + icon + ".png";
        }

        /// <summary>
        /// The 16-point compass direction of a wind direction in degrees.
        /// </summary>
        private static string Compass(double degree)
        {
            string[] points = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
            return points[(int)Math.Round(((degree % 360) + 360) % 360 / 22.5) % 16];
        }

        /// <summary>
        /// Dew point (Magnus formula) in the unit of the temperature (°C, or °F without metric units).
        /// </summary>
        private double DewPoint(double temperature, double humidity)
        {
            double t = _Property_MetricUnits ? temperature : (temperature - 32) * 5 / 9;
            double gamma = Math.Log(Math.Max(humidity, 1) / 100.0) + 17.62 * t / (243.12 + t);
            double dew = 243.12 * gamma / (17.62 - gamma);
            return _Property_MetricUnits ? dew : dew * 9 / 5 + 32;
        }
        #endregion
    }
}
