/*
 * Declares the contracts for filtering a document. A filter holds a document, or a byte buffer,
 * together with a pattern and returns the extracted value. A condition tests an expression either
 * against a filter or directly against a string.
 */
using System;

namespace Sydefen.Utils.DataFilter
{
    /// <summary>
    /// The first overload takes the filter itself, so its document and pattern are available; the
    /// second tests an already extracted string.
    /// </summary>
    public interface ICondition
    {
        bool Match(string ConditionExpression, IFilter Filter);
        bool Match(string ConditionExpression, string sValue);
    }

    public interface IFilter
    {
        string Document { get; set; }
        string FilterPattern { get; set; }

        string GetValue();
    }

    /// <summary>
    /// Byte counterpart of IFilter, reading from Buffer instead of Document.
    /// </summary>
    public interface IFilterBinary
    {
        byte[] Buffer { get; set; }
        string FilterPattern { get; set; }

        byte[] GetValue();
    }
}
