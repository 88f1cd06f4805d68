/*
 * Turns a JSON reply string into an object of a requested data-contract type and yields null on
 * any failure; it also offers a bare non-null test.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sydefen.ComponentUtils.Netatmo
{
  static class Common
  {
    public static bool CheckSuccsess( object responseObject )
    {
      bool success = false;
      if ( responseObject != null )
      {
        success = true;
      }

      return success;
    }

    public static object GetResponseObject( Type responseobjectType, string responseString )
    {
      DataContractJsonSerializer ds = new DataContractJsonSerializer( responseobjectType );
      object result = null;
      // Any exception from encoding or reading is swallowed and leaves result null, including a
      // null responseString.
      try
      {
        using ( MemoryStream mem = new MemoryStream( Encoding.Unicode.GetBytes( responseString ) ) )
        {
          result = ds.ReadObject( mem );
        }
      }
      catch ( Exception )
      {
      }
      return result;
    }
  }
}
