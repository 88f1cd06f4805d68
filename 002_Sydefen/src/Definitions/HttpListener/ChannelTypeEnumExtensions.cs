using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.HttpListener
{
    public static class ChannelTypeEnumExtensions
    {
        /// <summary>
        /// The types of the values a channel carries: texts over HTTP become Booleans, numbers or
        /// texts (HttpCommunicationHelper.Converter); bus values come as data point values.
        /// </summary>
        public static Type[] GetValueTypes(this ChannelTypeEnum channelType)
        {
            return new Type[] { typeof(bool), typeof(int), typeof(long), typeof(double), typeof(string), typeof(DataPointValue) };
        }
    }
}
