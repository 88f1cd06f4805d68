namespace Sydefen.ComponentUtils.HomeConnect.StatusResponse
{
    public partial struct Value
    {
        /// <summary>
        /// The value is null (neither a boolean, a number nor a text).
        /// </summary>
        public bool IsNull
        {
            get { return Bool == null && Double == null && String == null; }
        }
    }
}
