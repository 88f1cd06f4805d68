/*
 * Handler types for Loxone websocket text messages, text and value state updates, connection
 * changes, weather infos, day timers and debug output. The usings placed inside the namespace
 * resolve Telegrams relative to Sydefen.ComponentUtils.Loxone.
 */
using Sydefen.Definitions.Loxone;

namespace Sydefen.ComponentUtils.Loxone
{
    using Telegrams;
    using Telegrams.Structs;

    public delegate void LoxoneWebsocketTextMessageDelegate(LoxoneWebsocketTextMessageEventArgs Args);
    public delegate void LoxoneTextStatesReceivedDelegate(LoxoneTextStatesReceivedEventArgs Args);
    public delegate void LoxoneValueStatesReceivedDelegate(LoxoneValueStatesReceivedEventArgs Args);
    public delegate void LoxoneConnectionChangedDelegate(LoxoneConnectionChangedEventArgs Args);
    public delegate void LoxoneWeatherInfosReceivedDelegate(LoxoneWeatherInfosReceivedEventArgs Args);
    public delegate void LoxoneDayTimersReceivedDelegate(LoxoneDayTimersReceivedEventArgs Args);
    public delegate void LoxoneDebugDelegate(LoxoneDebugEventArgs Args);
}
