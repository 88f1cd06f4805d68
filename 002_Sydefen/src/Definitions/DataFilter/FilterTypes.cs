namespace Sydefen.Definitions.DataFilter
{
    /// <summary>
    /// Kinds of filters that cut a value out of received data. The editor and the filter factory
    /// name the same kinds differently, so each kind has both names.
    /// </summary>
    public enum FilterTypes
    {
        /// <summary>
        /// An XPath expression over an XML document.
        /// </summary>
        Expression,
        Xml = Expression,
        /// <summary>
        /// The text between a start and a stop marker (FilterSearchPatternXmlBuilder).
        /// </summary>
        SearchPattern,
        /// <summary>
        /// The serial command editor and component call the search pattern Like and, for a Lua
        /// style text pattern, FilterTypeLuaRegExp.
        /// </summary>
        Like = SearchPattern,
        FilterTypeLuaRegExp = SearchPattern,
        Regex,
        RegEx = Regex,
        RegularExpression = Regex,
        FilterTypeCsharpRegExp = Regex,
        /// <summary>
        /// A number of bytes from an offset on (FilterFixedLengthPatternBuilder).
        /// </summary>
        FixedItemCollection,
        FixedLength = FixedItemCollection,
        FilterTypeLuaRegExpByte = FixedItemCollection,
        /// <summary>
        /// The bytes between a start and a stop byte marker (FilterBinarySearchPatternXmlBuilder).
        /// </summary>
        BinSearchPattern,
        BinarySearchPattern = BinSearchPattern,
        FilterTypeCsharpRegExpByte = BinSearchPattern,
        /// <summary>
        /// Kinds the serial command editor offers that cut nothing out: the reply is taken whole.
        /// </summary>
        None,
        NotLike,
        C_SharpExpression
    }
}
