/*
 * Extracts the part of a byte buffer that lies between a start marker and a stop marker, both
 * taken from an XML pattern. Setting FilterPattern parses the XML into a builder, and Buffer holds
 * the received bytes. GetValue searches for the start marker from offset 0 and for the stop marker
 * from just after it. Missing markers and exceptions are logged and make GetValue return null.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOFilterBinarySearchPattern : IMultiIOFilterBinary
    {
        Sydefen.Utils.MultiIO.BinarySearchPatternXmlBuilder _XmlBuilder;
        string _FilterPattern;
        byte[] _Buffer;
        private ByteArrayFunctions _bah = new ByteArrayFunctions();
     
        public MultiIOFilterBinarySearchPattern(){
        }
     
        public byte[] Buffer
        {
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                _Buffer = value; 
            }
            get { return _Buffer; }
        }

        public string FilterPattern
        {
            get { return _FilterPattern; }
            set 
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                _FilterPattern = value;
                // The builder is created here, so GetValue throws until a pattern has been set.
                _XmlBuilder = Sydefen.Utils.MultiIO.BinarySearchPatternXmlBuilder.FromXml(value); 
            }
        }

        public byte[] GetValue()
        {
            byte[] ReturnValue = null;

            if (_XmlBuilder == null)
            {
                throw new Exception("MultiIOXmlBuilderBinarySearchPattern == null, set BinarySearchPatternFilter.FilterPattern first!");
            }

            try
            {
                byte[] baStartElements = _XmlBuilder.StartElementBinary;
                byte[] baStopElements = _XmlBuilder.StopElementBinary;

                if (baStartElements != null && baStopElements != null)
                {
                    // Empty markers mean open ends: an empty start reads from index 0 and an empty
                    // stop reads to the end of Buffer. If both are empty, the Buffer array itself
                    // is returned.
                    if (baStartElements.Length != 0 || baStopElements.Length != 0) 
                    {
                        int nStartIndex=0;
                        int nStopIndex = Buffer.Length;
                        
                        //Searching for startelement
                        if (baStartElements.Length != 0)
                        {
                            // Example: Buffer 02 41 42 03 with start 02 and stop 03. The start is
                            // found at 0 and moved past the marker to 1, the stop is found at 3,
                            // and the bytes 41 42 are copied.
                            nStartIndex = _bah.IndexOf(Buffer, 0, baStartElements);
                            if (nStartIndex != -1)
                            {
                                nStartIndex += baStartElements.Length;
                            }
                        }

                        //Searching for stopelement
                        if (nStartIndex != -1 && baStopElements.Length != 0)
                        {
                            nStopIndex = _bah.IndexOf(Buffer, nStartIndex, baStopElements);
                        }

                        //Building return value
                        if (nStartIndex != -1)
                        {
                            if ((nStopIndex != -1))
                            {
                                // A stop marker right after the start marker yields an empty
                                // array, not null, which keeps it apart from the not-found cases.
                                if ((nStopIndex - nStartIndex) > 0)
                                {
                                    ReturnValue = new byte[nStopIndex - nStartIndex];
                                    System.Array.Copy(Buffer, nStartIndex, ReturnValue, 0, ReturnValue.Length);
                                }
                                else
                                {
                                    //Stop start gleich then no content
                                    ReturnValue = new byte[0];
                                }
                            }
                            else
                            {
                                // A missing marker is only logged, and GetValue returns null.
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
                        ReturnValue = Buffer;
                    }
                }
                else
                {
                    Sydefen.Definitions.SimpleTrace.Error("'StartElement' or 'EndElement' not found in XML filter expression document");
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return ReturnValue;
        }
    }
}
