using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.ComponentUtils.OCPP.V16.Core;

namespace Sydefen.ComponentUtils.OCPP.V16
{
    /// <summary>
    /// One OCPP-J frame as it came over the web socket: a call [2,"id","Action",{payload}], a call
    /// result [3,"id",{payload}] or a call error [4,"id","code","description",{details}]. The
    /// payload is kept as text, so it can be patched before it is parsed into a request or
    /// response.
    /// </summary>
    public class OcppMessage
    {
        /// <summary>
        /// The frame as it was received.
        /// </summary>
        public string FullMessage { get; }

        public MessageType MessageType { get; set; }

        public string MessageId { get; set; }

        /// <summary>
        /// The action name of a call as written in the frame; empty for results and errors.
        /// </summary>
        public string ActionName { get; set; } = "";

        /// <summary>
        /// The action of a call; Unknown for results, errors and actions this library does not
        /// know.
        /// </summary>
        public OcppAction Action { get; set; } = OcppAction.Unknown;

        /// <summary>
        /// The JSON object of the frame (the details of an error).
        /// </summary>
        public string Payload { get; set; } = "{}";

        public string ErrorCode { get; set; } = "";

        public string ErrorDescription { get; set; } = "";

        /// <summary>
        /// Splits a frame; throws when the text is not such a frame.
        /// </summary>
        public OcppMessage(string message)
        {
            FullMessage = message;

            JArray frame = JArray.Parse(message);
            MessageType = (MessageType)frame[0].Value<int>();
            MessageId = frame[1].Value<string>();

            switch (MessageType)
            {
                case MessageType.CALL:
                    ActionName = frame[2].Value<string>();
                    OcppAction action;
                    if (Enum.TryParse(ActionName, false, out action))
                    {
                        Action = action;
                    }
                    Payload = PayloadAt(frame, 3);
                    break;

                case MessageType.CALLRESULT:
                    Payload = PayloadAt(frame, 2);
                    break;

                case MessageType.CALLERROR:
                    ErrorCode = frame.Count > 2 ? frame[2].Value<string>() : "";
                    ErrorDescription = frame.Count > 3 ? frame[3].Value<string>() : "";
                    Payload = PayloadAt(frame, 4);
                    break;

                default:
                    throw new FormatException("Unknown OCPP message type " + frame[0]);
            }
        }

        private static string PayloadAt(JArray frame, int index)
        {
            return frame.Count > index ? frame[index].ToString(Formatting.None) : "{}";
        }

        /// <summary>
        /// Fills the given request from the payload; it takes the frame's message id and action
        /// name.
        /// </summary>
        public IAction Parse<T>(T request) where T : class, IAction
        {
            JsonConvert.PopulateObject(Payload, request, Helpers.GetSerializerSettings());
            request.MessageId = MessageId;
            if (!string.IsNullOrEmpty(ActionName))
            {
                request.Name = ActionName;
            }
            return request;
        }

        /// <summary>
        /// Reads the payload as a response (or, with response false, as a request) of type T,
        /// with the frame's message id.
        /// </summary>
        public IAction Parse<T>(bool response) where T : class, IAction
        {
            T action = JsonConvert.DeserializeObject<T>(Payload, Helpers.GetSerializerSettings());
            action.MessageId = MessageId;
            action.Name = response ? typeof(T).Name.Replace("Response", "") : ActionName;
            return action;
        }

        /// <summary>
        /// Reads the payload as the response to the given request and links the two.
        /// </summary>
        public IAction Parse<TRequest, TResponse>(TRequest request, bool response)
            where TRequest : RequestBase<TRequest>
            where TResponse : ResponseBase<TRequest, TResponse>
        {
            TResponse action = (TResponse)Parse<TResponse>(response);
            action.Request = request;
            return action;
        }

        /// <summary>
        /// The frame again, with the current message id and payload.
        /// </summary>
        public override string ToString()
        {
            switch (MessageType)
            {
                case MessageType.CALL:
                    return $"[{(int)MessageType},\"{MessageId}\",\"{ActionName}\",{Payload}]";
                case MessageType.CALLRESULT:
                    return $"[{(int)MessageType},\"{MessageId}\",{Payload}]";
                default:
                    return $"[{(int)MessageType},\"{MessageId}\",{JsonConvert.ToString(ErrorCode)},{JsonConvert.ToString(ErrorDescription)},{Payload}]";
            }
        }
    }
}
