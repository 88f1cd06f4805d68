/*
 * Defines the event-argument types that carry connection changes, websocket text, debug text, and
 * the parsed value, text, day-timer and weather record lists to subscribers. Each type is a plain
 * EventArgs subclass with public fields and no behaviour, so whoever raises an event must fill
 * those fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using WebSocketSharp;

using Sydefen.ComponentUtils.Loxone;
using static Sydefen.ComponentUtils.Loxone.MessageHeader;
using static Sydefen.ComponentUtils.Loxone.MessageHeader.Identifier;

namespace Sydefen.ComponentUtils.Loxone
{
    public class LoxoneConnectionChangedEventArgs : EventArgs
    {
        public bool connected;
    }
    public class LoxoneWebsocketTextMessageEventArgs : EventArgs
    {
        public bool DirectionSend;
        public string message;
    }
    public class LoxoneValueStatesReceivedEventArgs : EventArgs
    {
        public List<ValueState> states;
    }
    public class LoxoneTextStatesReceivedEventArgs : EventArgs
    {
        public List<TextState> states;
    }
    public class LoxoneDayTimersReceivedEventArgs : EventArgs
    {
        public List<DayTimer> dayTimers;
    }
    public class LoxoneWeatherInfosReceivedEventArgs : EventArgs
    {
        public List<WeatherInfo> weatherInfos;
    }
    public class LoxoneDebugEventArgs : EventArgs
    {
        public string message;
    }
}
