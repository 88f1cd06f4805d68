/*
 * Extracts the bytes of Buffer lying between a start and a stop byte marker. The markers come from
 * the XML given to FilterPattern, which must be set before GetValue. Failures are logged through
 * SimpleTrace and give null instead of an exception.
 */
using System;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.DataFilter;

namespace Sydefen.Utils.DataFilter
{
	public class FilterBinarySearchPattern : IFilterBinary
	{
		FilterBinarySearchPatternXmlBuilder _XmlBuilder;

		string _FilterPattern;
		byte[] _Buffer;

		ByteArrayFunctions _bah = new ByteArrayFunctions();
		public FilterBinarySearchPattern()
		{
		}

		public byte[] Buffer { get { return _Buffer; } set { 
				if(value==null) throw new ArgumentNullException();	
				_Buffer = value;		
																											 } }
		public string FilterPattern { get { return _FilterPattern; } set { 
				if(value==null) throw new ArgumentNullException();	
				_FilterPattern = value;
				_XmlBuilder = FilterBinarySearchPatternXmlBuilder.FromXml(value);
																											 } }
		public byte[] GetValue()
		{
			byte[] bRet = null;
			if(_XmlBuilder==null) throw new Exception("XmlBuilderBinarySearchPattern == null, set BinarySearchPatternFilter.FilterPattern first!");
			try
			{
				byte[] baStartElement = _XmlBuilder.StartElementBinary;
				byte[] baStopElement = _XmlBuilder.StopElementBinary;
				if(baStartElement!=null && baStopElement!=null)
				{
					if(baStartElement.Length>0 || baStopElement.Length>0)
					{
						int from=0;
						// An empty start marker means from 0 and an empty stop marker means to the
						// end. For example, Buffer {1,2,3,4,5} with start {2} and stop {5} gives
						// from = 1 + 1 = 2 and to = 4, returning {3,4}.
						int to=Buffer.Length;
						if(baStartElement.Length>0)
						{
							from = _bah.IndexOf(Buffer, 0, baStartElement);
							if(from!=-1)
								from+=baStartElement.Length;
						}
						if(from!=-1 && baStopElement.Length>0)
						{
							// The stop marker is searched only after the start marker, so an
							// earlier occurrence of it is ignored.
							to = _bah.IndexOf(Buffer, from, baStopElement);
						}
						if(from!=-1)
						{
							if(to!=-1)
							{
								if( (to-from) > 0)
								{
									bRet = new byte[to-from];
									Array.Copy(Buffer,from,bRet,0,bRet.Length);
								}
								else
								{	// 'StartElement' and 'EndElement' are in a row and there is no element in the current expression
									bRet = new byte[0];
								}
							}
							else
							{
								SimpleTrace.Error(_XmlBuilder.StopElement + " not found in filtering string");
							}
						}
						else
						{
							SimpleTrace.Error(_XmlBuilder.StartElement + " not found in filtering string");
						}
					}
					else
					{
						// Returns the Buffer array itself, not a copy.
						bRet = Buffer;	// 'StartElement' and 'EndElement' are both empty; the complete expression is the value
					}
				}
				else
				{
					SimpleTrace.Error("'StartElement' or 'EndElement' not found in XML filter expression document");
				}	
			}
			catch(Exception e)
			{
				// This also catches a null Buffer, so GetValue returns null.
				SimpleTrace.Error(e.ToString());
			}
			return bRet;
				
		}
	}
}
