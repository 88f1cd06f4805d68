/*
 * Object front end to the static Functions class. The constructor stores the url, timeout and
 * credentials in one FidelioRoomInfoConnection. Each Get method passes that same connection and a
 * period in days straight through, and returns the static method's bool and out values unchanged.
 * Close has an empty body, so an instance keeps no open resource between calls and needs no
 * cleanup order.
 */
using Sydefen.Definitions.FidelioRoomInfo;
using System.Collections.Generic;
using System.Net;


namespace Sydefen.ComponentUtils.FidelioRoomInfo
{
    public class FidelioRoomInfoWrapper
    {
        private FidelioRoomInfoConnection _Connection;

        public FidelioRoomInfoWrapper(string url, int timeout, string user, string password)
        {
            _Connection = new FidelioRoomInfoConnection();
            _Connection.Url = url;
            _Connection.Timeout = timeout;
            _Connection.User = user;
            _Connection.Password = password;
        }


        public void Close()
        {
        }


        public bool GetEvents(int period, out List<FidelioRoomInfoEvent> events, out string requestString, out string response, out string error, out HttpStatusCode httpCode)
        {
            return Functions.GetEvents(period, out events, out requestString, out response, out error, _Connection, out httpCode);
        }

        public bool GetReservations(int period, out List<FidelioRoomInfoReservation> reservations, out string requestString, out string response, out string error, out HttpStatusCode httpCode)
        {
            return Functions.GetReserevtions(period, out reservations, out requestString, out response, out error, _Connection, out httpCode);
        }
    }
}
