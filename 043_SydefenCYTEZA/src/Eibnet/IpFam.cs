/*
 * Classifies an IPAddress as IPv4 or IPv6 by its byte length, 4 or 16. It also packs the last four
 * address bytes, most significant first, into a long.
 */
using System;
using System.Net;

namespace Sydefen.CYTEZA.Eibnet
{
	public abstract class IpFam
	{
		public static bool IsV4( IPAddress addr )
		{
			Byte[]	abyAddress = addr.GetAddressBytes();

			if ( abyAddress.Length == 4 )
			{
				return true;
			}
			return false;
		}
		public static bool IsV6( IPAddress addr )
		{
			Byte[]	abyAddress = addr.GetAddressBytes();

			if ( abyAddress.Length == 16 )
			{
				return true;
			}
			return false;
		}
		public static long v4( IPAddress addr )
		{
			Byte[]	abyAddress = addr.GetAddressBytes();
			long	nV4IpAddress = 0;

			if ( abyAddress.Length >= 4 )
			{
				// take the last four bytes as the IPv4 Address
				int	nIndex = abyAddress.Length - 4;
				nV4IpAddress = 
					( Convert.ToInt64( abyAddress[nIndex] ) * (256 * 256 * 256) )
				  + ( Convert.ToInt64( abyAddress[nIndex+1] ) * (256 * 256) )
				  + ( Convert.ToInt64( abyAddress[nIndex+2] ) * 256 )
				  + ( Convert.ToInt64( abyAddress[nIndex+3] ) );
			}
			return nV4IpAddress;
		}
	}
}
