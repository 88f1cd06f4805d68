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
        SoapIsAssumedOnPayloadContainingEnvelope,
        /// <summary>The REST client's formats: parameters URL-encoded in the URL or in the body
        /// (raw JSON as the body for verbs other than GET with the URL and OData forms), each also
        /// for a list of parameter sets.</summary>
        GetUrlEncoded_in_URL,
        GetUrlEncoded_in_URL_List,
        GetUrlEncoded_in_Body,
        GetUrlEncoded_in_Body_List,
        Odata,
        Odata_List
    }
}
