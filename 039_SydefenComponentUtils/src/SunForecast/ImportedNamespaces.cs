// Namespaces that the SunForecast component only imports: nothing of them is used. Each holds one internal
// marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.ComponentUtils.SunForecast.Forecasts { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.SunForecast.Forecasts.Base { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.SunForecast.Forecasts.DwdKmlMosmixIcon { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.SunForecast.Forecasts.DwdKmlMosmixICON.Models { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.SunForecast.PriceRequest { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.Price { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.SunForecast.ApiRequest { internal static class SunForecastNamespaceMarker { } }
namespace Sydefen.ComponentUtils.SunForecast.ForecastResponse.Weather { internal static class SunForecastNamespaceMarker { } }
