namespace Sydefen.Definitions
{
    /// <summary>
    /// Format of the body of a web request; WebRequests sets the content type from it. Several
    /// names of one format stand for the same value.
    /// </summary>
    public enum QueryFormat
    {
        None,
        none = None,
        NOT_DEFINED = None,
        DoNotUse,
        Html,
        HTML = Html,
        PlainText,
        Text = PlainText,
        String = PlainText,
        JSONText,
        XMLText,
        ApplicationJson,
        Json = ApplicationJson,
        JSON = ApplicationJson,
        PostJson = ApplicationJson,
        ApplicationFormDataJson,
        ApplicationXml,
        XML = ApplicationXml,
        Xml = ApplicationXml,
        ApplicationXFromUrlEncoded,
        Form = ApplicationXFromUrlEncoded,
        form = ApplicationXFromUrlEncoded,
        FORMPOST = ApplicationXFromUrlEncoded,
        UrlEncoded = ApplicationXFromUrlEncoded,
        URLencoded = ApplicationXFromUrlEncoded,
        FormUrlEncoding = ApplicationXFromUrlEncoded,
        FormEncodedData = ApplicationXFromUrlEncoded,
        Form_data = ApplicationXFromUrlEncoded,
        MultipartFormData,
        Multipart = MultipartFormData,
        MultiPart = MultipartFormData,
        ApplicationVndApiJson,
        JsonApi = ApplicationVndApiJson,
        ApplicationFormDataAbntAndPassword,
        /// <summary>Body sent as it is, without a content type.</summary>
        RawString,
        RAW = RawString,
        /// <summary>Parameters in the URL.</summary>
        URL,
        JSONP,
        HTTPResult,
        Authentication,
        SoapIsAssumedOnPayloadContainingEnvelope
    }
}
