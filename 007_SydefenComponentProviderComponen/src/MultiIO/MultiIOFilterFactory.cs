/*
 * Maps a filter type to a filter object. GetFilter covers XML, search pattern and regex text
 * filters, GetFilterBinary covers fixed-length and binary search pattern filters, and any other
 * type throws NotSupportedException. Each filter is created once per factory, so repeated calls
 * return the same instance and callers share whatever pattern or buffer was set on it.
 */
using System;

using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOFilterFactory
    {
        MultiIOFilterRegEx _regExfFilter= new MultiIOFilterRegEx();
        MultiIOFilterXml _xmlFilter = new MultiIOFilterXml();
        MultiIOFilterSearchPattern _searchPatternFilter = new MultiIOFilterSearchPattern();
        MultiIOFilterFixedLength _fixedLength = new MultiIOFilterFixedLength();
        MultiIOFilterBinarySearchPattern _binarySearchPatternFilter = new MultiIOFilterBinarySearchPattern();

        public MultiIOFilterFactory()
        {
        }

        public IMultiIOFilter GetFilter(MultiIOFilterTypes Type)
        {
            switch (Type)
            {
                case MultiIOFilterTypes.MB_FILTERTYPE_XML:
                    {
                        return _xmlFilter;
                    }
                case MultiIOFilterTypes.MB_FILTERTYPE_SEARCHPATTERN:
                    {
                        return _searchPatternFilter;
                    }
                case MultiIOFilterTypes.MB_FILTERTYPE_REGEX:
                    {
                        return _regExfFilter;
                    }
                // Binary filter types throw here too; only GetFilterBinary returns them.
                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }
    

        public IMultiIOFilterBinary GetFilterBinary(MultiIOFilterTypes Type)
        {
            switch (Type)
            {
                case MultiIOFilterTypes.MB_FILTERTYPE_FIXEDLENGTH:
                    {
                        return _fixedLength;
                    }
                case MultiIOFilterTypes.MB_FILTERTYPE_BINARYSEARCHPATTERN:
                    {
                        return _binarySearchPatternFilter;
                    }
                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }
    }
}
