/*
 * Registers a localized display name and description for each property a weather component
 * exposes: settings, current readings, today, tomorrow and days 2 through 15.
 * InitPropertyDescriptions first runs the base setup. It then adds fixed entries for settings,
 * current conditions, today and tomorrow. Finally it loops over days 2 to 15, adding one shared
 * set of 26 entries per day from templated resource strings. Patch puts the day number into those
 * templates, and SortProperties runs last to give the eight settings entries an explicit order.
 * Each entry pairs a property key string with PDRes lookups keyed "WeatherComponent.<name>".
 */
using Sydefen.Definitions.Enums;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.Weather;

namespace Sydefen.ComponentProvider.Descriptions.Weather;

/// <summary>
/// Property descriptions for the weather component type. Everything is built by overriding
/// InitPropertyDescriptions and calling the inherited helpers AddPropertyDescription,
/// AddBasicProperties and AddToSortOrder. The class declares no fields of its own.
/// </summary>
public class WeatherComponentPropertyDescription : ComponentTypePropertyDescriptions
{
    /// <summary>
    /// Builds the whole table in one pass: 87 fixed entries, then 14 × 26 = 364 looped entries, for
    /// 451 in total, and then the sort order. The first argument is always "WeatherComponent". The
    /// second is the property key that SortProperties refers to. The third and fourth are the name
    /// and description looked up from PDRes.
    /// </summary>
    public override void InitPropertyDescriptions()
    {
        // The inherited setup runs before any weather entry is added, so whatever the base
        // registers is in place first. Dropping this call would skip that base work entirely.
        base.InitPropertyDescriptions();

        // Settings block. The key in the second argument and the resource key are independent
        // strings: "WeatherLocation" pairs with the resource "WeatherComponent.Location". Renaming
        // the key means changing the matching AddToSortOrder call but not the resource, and the
        // other way round. Keys may contain spaces, as "Metric Units" shows, and must be matched
        // character for character.
        AddPropertyDescription("WeatherComponent", "WeatherLocation", PDRes.GetPropertyName("WeatherComponent.Location"), PDRes.GetPropertyDescription("WeatherComponent.Location"));
        AddPropertyDescription("WeatherComponent", "Metric Units", PDRes.GetPropertyName("WeatherComponent.MetricUnits"), PDRes.GetPropertyDescription("WeatherComponent.MetricUnits"));
        // "GermanText" is the key, while its label and description come from the
        // "WeatherComponent.EnglishText" resource entries. Neither name is derived from the other,
        // so keep both in step when editing.
        AddPropertyDescription("WeatherComponent", "GermanText", PDRes.GetPropertyName("WeatherComponent.EnglishText"), PDRes.GetPropertyDescription("WeatherComponent.EnglishText"));
        // "Use system proxy" is another key with spaces. SortProperties repeats it exactly, so
        // both strings must change together.
        AddPropertyDescription("WeatherComponent", "Use system proxy", PDRes.GetPropertyName("WeatherComponent.UseSystemProxy"), PDRes.GetPropertyDescription("WeatherComponent.UseSystemProxy"));
        AddPropertyDescription("WeatherComponent", "IconSetNumber", PDRes.GetPropertyName("WeatherComponent.IconSetNumber"), PDRes.GetPropertyDescription("WeatherComponent.IconSetNumber"));

        // Map tile coordinates and zoom are registered as settings too. These three keys are the
        // last of the eight that SortProperties places in the settings category.
        AddPropertyDescription("WeatherComponent", "MapTileX", PDRes.GetPropertyName("WeatherComponent.MapTileX"), PDRes.GetPropertyDescription("WeatherComponent.MapTileX"));
        AddPropertyDescription("WeatherComponent", "MapTileY", PDRes.GetPropertyName("WeatherComponent.MapTileY"), PDRes.GetPropertyDescription("WeatherComponent.MapTileY"));
        AddPropertyDescription("WeatherComponent", "MapZoom", PDRes.GetPropertyName("WeatherComponent.MapZoom"), PDRes.GetPropertyDescription("WeatherComponent.MapZoom"));

        // Debug, LastReceivedWeather and Update are registered here but get no explicit place from
        // SortProperties, unlike the settings above them.
        AddPropertyDescription("WeatherComponent", "Debug", PDRes.GetPropertyName("WeatherComponent.Debug"), PDRes.GetPropertyDescription("WeatherComponent.Debug"));
        AddPropertyDescription("WeatherComponent", "LastReceivedWeather", PDRes.GetPropertyName("WeatherComponent.LastReceivedWeather"), PDRes.GetPropertyDescription("WeatherComponent.LastReceivedWeather"));
        AddPropertyDescription("WeatherComponent", "Update", PDRes.GetPropertyName("WeatherComponent.Update"), PDRes.GetPropertyDescription("WeatherComponent.Update"));

        // SpInIconSetNumber is a separate key from IconSetNumber, with its own resource entries,
        // and it is also absent from the sort order.
        AddPropertyDescription("WeatherComponent", "SpInIconSetNumber", PDRes.GetPropertyName("WeatherComponent.SpInIconSetNumber"), PDRes.GetPropertyDescription("WeatherComponent.SpInIconSetNumber"));

        // Current-conditions block, 20 entries. Keys such as "Observation Date" differ from
        // resource names such as "CurrentObservationDate", so searching for one will not find the
        // other.
        AddPropertyDescription("WeatherComponent", "Current Air Pressure", PDRes.GetPropertyName("WeatherComponent.CurrentAirPressure"), PDRes.GetPropertyDescription("WeatherComponent.CurrentAirPressure"));
        AddPropertyDescription("WeatherComponent", "Current Air Pressure Trend", PDRes.GetPropertyName("WeatherComponent.CurrentAirPressureTrend"), PDRes.GetPropertyDescription("WeatherComponent.CurrentAirPressureTrend"));
        AddPropertyDescription("WeatherComponent", "Current Dew Point", PDRes.GetPropertyName("WeatherComponent.CurrentDewPoint"), PDRes.GetPropertyDescription("WeatherComponent.CurrentDewPoint"));
        AddPropertyDescription("WeatherComponent", "Current Humidity", PDRes.GetPropertyName("WeatherComponent.CurrentHumidity"), PDRes.GetPropertyDescription("WeatherComponent.CurrentHumidity"));
        AddPropertyDescription("WeatherComponent", "Observation Date", PDRes.GetPropertyName("WeatherComponent.CurrentObservationDate"), PDRes.GetPropertyDescription("WeatherComponent.CurrentObservationDate"));
        AddPropertyDescription("WeatherComponent", "Observation Location", PDRes.GetPropertyName("WeatherComponent.CurrentObservationLocation"), PDRes.GetPropertyDescription("WeatherComponent.CurrentObservationLocation"));
        AddPropertyDescription("WeatherComponent", "Current Sensed Temperature", PDRes.GetPropertyName("WeatherComponent.CurrentSensedTemperature"), PDRes.GetPropertyDescription("WeatherComponent.CurrentSensedTemperature"));
        AddPropertyDescription("WeatherComponent", "Current Temperature", PDRes.GetPropertyName("WeatherComponent.CurrentTemperature"), PDRes.GetPropertyDescription("WeatherComponent.CurrentTemperature"));
        AddPropertyDescription("WeatherComponent", "Current UV", PDRes.GetPropertyName("WeatherComponent.CurrentUV"), PDRes.GetPropertyDescription("WeatherComponent.CurrentUV"));
        AddPropertyDescription("WeatherComponent", "Current Viewing Distance", PDRes.GetPropertyName("WeatherComponent.CurrentViewingDistance"), PDRes.GetPropertyDescription("WeatherComponent.CurrentViewingDistance"));
        AddPropertyDescription("WeatherComponent", "Current Weather", PDRes.GetPropertyName("WeatherComponent.CurrentWeather"), PDRes.GetPropertyDescription("WeatherComponent.CurrentWeather"));
        AddPropertyDescription("WeatherComponent", "Current Weather Icon", PDRes.GetPropertyName("WeatherComponent.CurrentWeatherIcon"), PDRes.GetPropertyDescription("WeatherComponent.CurrentWeatherIcon"));
        AddPropertyDescription("WeatherComponent", "Current Weather Icon URL", PDRes.GetPropertyName("WeatherComponent.CurrentWeatherIconUrl"), PDRes.GetPropertyDescription("WeatherComponent.CurrentWeatherIconUrl"));
        AddPropertyDescription("WeatherComponent", "Current Wind Direction", PDRes.GetPropertyName("WeatherComponent.CurrentWindDirection"), PDRes.GetPropertyDescription("WeatherComponent.CurrentWindDirection"));
        AddPropertyDescription("WeatherComponent", "Current Wind Direction Degree", PDRes.GetPropertyName("WeatherComponent.CurrentWindDirectionDegree"), PDRes.GetPropertyDescription("WeatherComponent.CurrentWindDirectionDegree"));
        AddPropertyDescription("WeatherComponent", "Current Wind Speed", PDRes.GetPropertyName("WeatherComponent.CurrentWindSpeed"), PDRes.GetPropertyDescription("WeatherComponent.CurrentWindSpeed"));
        // The plain "Current Rain" and "Current Snow" keys read the CurrentRain3h and
        // CurrentSnow3h resources. The keys ending in "1h" read the 1h resources. The key text of
        // the plain pair does not show the 3h suffix.
        AddPropertyDescription("WeatherComponent", "Current Rain", PDRes.GetPropertyName("WeatherComponent.CurrentRain3h"), PDRes.GetPropertyDescription("WeatherComponent.CurrentRain3h"));
        AddPropertyDescription("WeatherComponent", "Current Snow", PDRes.GetPropertyName("WeatherComponent.CurrentSnow3h"), PDRes.GetPropertyDescription("WeatherComponent.CurrentSnow3h"));
        AddPropertyDescription("WeatherComponent", "Current Rain 1h", PDRes.GetPropertyName("WeatherComponent.CurrentRain1h"), PDRes.GetPropertyDescription("WeatherComponent.CurrentRain1h"));
        AddPropertyDescription("WeatherComponent", "Current Snow 1h", PDRes.GetPropertyName("WeatherComponent.CurrentSnow1h"), PDRes.GetPropertyDescription("WeatherComponent.CurrentSnow1h"));

        // Sea level and ground level readings get their own two entries, followed by a single
        // clouds entry.
        AddPropertyDescription("WeatherComponent", "Current Sealevel", PDRes.GetPropertyName("WeatherComponent.CurrentSealevel"), PDRes.GetPropertyDescription("WeatherComponent.CurrentSealevel"));
        AddPropertyDescription("WeatherComponent", "Current Groundlevel", PDRes.GetPropertyName("WeatherComponent.CurrentGroundlevel"), PDRes.GetPropertyDescription("WeatherComponent.CurrentGroundlevel"));

        AddPropertyDescription("WeatherComponent", "Current Clouds", PDRes.GetPropertyName("WeatherComponent.CurrentClouds"), PDRes.GetPropertyDescription("WeatherComponent.CurrentClouds"));

        // Today block, 26 entries: the same set of fields the loop below builds for each later
        // day, written out with fixed keys and resources that need no patching. Several keys are
        // reworded. "Today Wind Velocity" reads the TodayWindSpeed resources. "SunSet" and
        // "SunRise" read TodaySunset and TodaySunrise, and these two keys carry no "Today" prefix.
        AddPropertyDescription("WeatherComponent", "Today Date", PDRes.GetPropertyName("WeatherComponent.TodayDate"), PDRes.GetPropertyDescription("WeatherComponent.TodayDate"));
        AddPropertyDescription("WeatherComponent", "Today Humidity", PDRes.GetPropertyName("WeatherComponent.TodayHumidity"), PDRes.GetPropertyDescription("WeatherComponent.TodayHumidity"));
        AddPropertyDescription("WeatherComponent", "Today Max Temperature", PDRes.GetPropertyName("WeatherComponent.TodayMaxTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayMaxTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Min Temperature", PDRes.GetPropertyName("WeatherComponent.TodayMinTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayMinTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Day Temperature", PDRes.GetPropertyName("WeatherComponent.TodayDayTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayDayTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Night Temperature", PDRes.GetPropertyName("WeatherComponent.TodayNightTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayNightTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Eve Temperature", PDRes.GetPropertyName("WeatherComponent.TodayEveTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayEveTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Morning Temperature", PDRes.GetPropertyName("WeatherComponent.TodayMorningTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayMorningTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Day Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TodayDayFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayDayFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Night Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TodayNightFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayNightFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Eve Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TodayEveFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayEveFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Morning Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TodayMorningFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayMorningFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Rain probability", PDRes.GetPropertyName("WeatherComponent.TodayRainProbability"), PDRes.GetPropertyDescription("WeatherComponent.TodayRainProbability"));
        AddPropertyDescription("WeatherComponent", "Today Rain", PDRes.GetPropertyName("WeatherComponent.TodayRain"), PDRes.GetPropertyDescription("WeatherComponent.TodayRain"));
        AddPropertyDescription("WeatherComponent", "Today Snow", PDRes.GetPropertyName("WeatherComponent.TodaySnow"), PDRes.GetPropertyDescription("WeatherComponent.TodaySnow"));
        AddPropertyDescription("WeatherComponent", "Today Weather Icon", PDRes.GetPropertyName("WeatherComponent.TodayWeatherIcon"), PDRes.GetPropertyDescription("WeatherComponent.TodayWeatherIcon"));
        AddPropertyDescription("WeatherComponent", "Today Weather Icon URL", PDRes.GetPropertyName("WeatherComponent.TodayWeatherIconUrl"), PDRes.GetPropertyDescription("WeatherComponent.TodayWeatherIconUrl"));
        AddPropertyDescription("WeatherComponent", "Today Weather Trend", PDRes.GetPropertyName("WeatherComponent.TodayWeatherTrend"), PDRes.GetPropertyDescription("WeatherComponent.TodayWeatherTrend"));
        AddPropertyDescription("WeatherComponent", "Today Wind Direction", PDRes.GetPropertyName("WeatherComponent.TodayWindDirection"), PDRes.GetPropertyDescription("WeatherComponent.TodayWindDirection"));
        AddPropertyDescription("WeatherComponent", "Today Wind Direction Degree", PDRes.GetPropertyName("WeatherComponent.TodayWindDirectionDegree"), PDRes.GetPropertyDescription("WeatherComponent.TodayWindDirectionDegree"));
        AddPropertyDescription("WeatherComponent", "Today Wind Velocity", PDRes.GetPropertyName("WeatherComponent.TodayWindSpeed"), PDRes.GetPropertyDescription("WeatherComponent.TodayWindSpeed"));
        AddPropertyDescription("WeatherComponent", "Today Temperature", PDRes.GetPropertyName("WeatherComponent.TodayTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TodayTemperature"));
        AddPropertyDescription("WeatherComponent", "Today Preassure", PDRes.GetPropertyName("WeatherComponent.TodayPreassure"), PDRes.GetPropertyDescription("WeatherComponent.TodayPreassure"));
        AddPropertyDescription("WeatherComponent", "Today Clouds", PDRes.GetPropertyName("WeatherComponent.TodayClouds"), PDRes.GetPropertyDescription("WeatherComponent.TodayClouds"));
        AddPropertyDescription("WeatherComponent", "SunSet", PDRes.GetPropertyName("WeatherComponent.TodaySunset"), PDRes.GetPropertyDescription("WeatherComponent.TodaySunset"));
        AddPropertyDescription("WeatherComponent", "SunRise", PDRes.GetPropertyName("WeatherComponent.TodaySunrise"), PDRes.GetPropertyDescription("WeatherComponent.TodaySunrise"));

        // Tomorrow block mirrors today's 26 entries one for one. Here the sunrise and sunset keys
        // do keep the prefix ("Tomorrow Sunset", "Tomorrow Sunrise").
        AddPropertyDescription("WeatherComponent", "Tomorrow Date", PDRes.GetPropertyName("WeatherComponent.TomorrowDate"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowDate"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Humidity", PDRes.GetPropertyName("WeatherComponent.TomorrowHumidity"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowHumidity"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Max Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowMaxTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowMaxTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Min Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowMinTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowMinTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Day Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowDayTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowDayTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Night Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowNightTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowNightTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Eve Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowEveTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowEveTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Morning Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowMorningTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowMorningTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Day Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowDayFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowDayFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Night Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowNightFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowNightFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Eve Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowEveFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowEveFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Morning Feel Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowMorningFeelTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowMorningFeelTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Rain probability", PDRes.GetPropertyName("WeatherComponent.TomorrowRainProbability"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowRainProbability"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Rain", PDRes.GetPropertyName("WeatherComponent.TomorrowRain"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowRain"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Snow", PDRes.GetPropertyName("WeatherComponent.TomorrowSnow"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowSnow"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Weather Icon", PDRes.GetPropertyName("WeatherComponent.TomorrowWeatherIcon"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowWeatherIcon"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Weather Icon URL", PDRes.GetPropertyName("WeatherComponent.TomorrowWeatherIconUrl"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowWeatherIconUrl"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Weather Trend", PDRes.GetPropertyName("WeatherComponent.TomorrowWeatherTrend"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowWeatherTrend"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Wind Direction", PDRes.GetPropertyName("WeatherComponent.TomorrowWindDirection"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowWindDirection"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Wind Direction Degree", PDRes.GetPropertyName("WeatherComponent.TomorrowWindDirectionDegree"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowWindDirectionDegree"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Wind Velocity", PDRes.GetPropertyName("WeatherComponent.TomorrowWindSpeed"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowWindSpeed"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Temperature", PDRes.GetPropertyName("WeatherComponent.TomorrowTemperature"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowTemperature"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Preassure", PDRes.GetPropertyName("WeatherComponent.TomorrowPreassure"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowPreassure"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Clouds", PDRes.GetPropertyName("WeatherComponent.TomorrowClouds"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowClouds"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Sunset", PDRes.GetPropertyName("WeatherComponent.TomorrowSunset"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowSunset"));
        AddPropertyDescription("WeatherComponent", "Tomorrow Sunrise", PDRes.GetPropertyName("WeatherComponent.TomorrowSunrise"), PDRes.GetPropertyDescription("WeatherComponent.TomorrowSunrise"));



        // Adds days 2 through 15: i starts at 2 and stops before 16, giving 14 iterations of 26
        // calls each. Keys are built as the number, a space and the field, so i = 5 gives "5 Day
        // Humidity". Name and description come from one shared "DayX..." resource per field, which
        // Patch turns into day-specific text. Changing the bounds therefore changes how many day
        // sets exist without touching any resources.
        for (int i = 2; i < 16; i++)
        {
            // Each call looks up the same resource key twice, once for the name and once for the
            // description, and patches both with i. With i = 2 the key is "2 Day Date", and any
            // "#X#" in either text becomes "2".
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Date", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXDate")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXDate")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Humidity", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXHumidity")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXHumidity")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Max Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXMaxTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXMaxTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Min Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXMinTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXMinTemperature")));
            // Keys like "2 Day Day Temperature" repeat "Day" because the day prefix is followed by
            // the field name "Day Temperature". The same holds for "Day Day Feel Temperature"
            // further down.
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Day Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXDayTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXDayTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Night Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXNightTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXNightTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Eve Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXEveTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXEveTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Morning Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXMorningTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXMorningTemperature")));
            // Feel-temperature entries follow the same four-part pattern as today and tomorrow:
            // day, night, eve and morning.
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Day Feel Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXDayFeelTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXDayFeelTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Night Feel Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXNightFeelTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXNightFeelTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Eve Feel Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXEveFeelTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXEveFeelTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Morning Feel Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXMorningFeelTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXMorningFeelTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Rain probability", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXRainProbability")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXRainProbability")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Rain", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXRain")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXRain")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Snow", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXSnow")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXSnow")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Weather Icon", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXWeatherIcon")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXWeatherIcon")));
            // The wind speed entry uses the key text "Day Wind Velocity" while its resource is
            // DayXWindSpeed, matching the today and tomorrow wording.
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Weather Icon URL", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXWeatherIconUrl")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXWeatherIconUrl")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Weather Trend", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXWeatherTrend")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXWeatherTrend")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Wind Direction", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXWindDirection")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXWindDirection")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Wind Direction Degree", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXWindDirectionDegree")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXWindDirectionDegree")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Wind Velocity", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXWindSpeed")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXWindSpeed")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Temperature", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXTemperature")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXTemperature")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Preassure", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXPreassure")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXPreassure")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Clouds", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXClouds")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXClouds")));
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Sunrise", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXSunrise")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXSunrise")));
            // In the loop, sunrise is added before sunset, the reverse of the order in the today
            // block.
            AddPropertyDescription("WeatherComponent", (i).ToString() + " Day Sunset", Patch(i, PDRes.GetPropertyName("WeatherComponent.DayXSunset")), Patch(i, PDRes.GetPropertyDescription("WeatherComponent.DayXSunset")));
        }

        // Runs only after all 451 entries exist, so every key SortProperties names has already
        // been registered when the order is built.
        SortProperties();
    }

    /// <summary>
    /// Substitutes the day number into a resource template. Each occurrence of the exact,
    /// case-sensitive token "#X#" is replaced by i in decimal form. Text without the token comes
    /// back unchanged, so a template that lacks it yields the same text for all 14 days.
    /// </summary>
    private string Patch(int i, string text)
    {
        // For i = 12 and the text "Forecast day #X#", the result is "Forecast day 12". The match
        // is ordinal, so "#x#" would be left as is.
        return text.Replace("#X#", i.ToString());
    }

    /// <summary>
    /// Builds the display order. The inherited basic properties come first, then the eight settings
    /// keys in the order listed, all under the settings category name taken from PropertyGroupRes.
    /// </summary>
    private void SortProperties()
    {
        // Called before the weather settings so that the inherited basic entries are ordered ahead
        // of them.
        AddBasicProperties();
        // Each key here must equal the second argument of its AddPropertyDescription call exactly,
        // including spaces and case. That string is the only link between the description and its
        // sort position.
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WeatherLocation");
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Metric Units");
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "GermanText");
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Use system proxy");
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IconSetNumber");
        // Map tile and zoom settings come last, after the icon set number.
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MapTileX");
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MapTileY");
        // Only these eight keys get an explicit position here. The current, daily and other
        // entries registered above are not named in this method.
        AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MapZoom");
    }
}
