/*
 * Event payload carrying a Rapix message as raw JSON and in parsed form.
 */
using System;

namespace Sydefen.ComponentUtils.Rapix
{
    public class RapixEventReceivedEventArgs : EventArgs
    {
        public string JsonResponse;
        public RapixResponse parsedResponse;
    }
}
