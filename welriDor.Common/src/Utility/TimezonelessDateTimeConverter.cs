/*
 * Json.NET converter for DateTime and DateTime? that keeps the clock time a value carries:
 * ReadJson drops any offset instead of applying it, and WriteJson writes the clock time back with
 * no offset.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace welriDor.Common.Utility
{
    /// <summary>
    /// Reads the service's time stamp as the wall-clock value it carries: any offset or "Z" is
    /// dropped, not applied, and the result has no kind.
    /// </summary>
    public class TimezonelessDateTimeConverter : JsonConverter
    {
        /// <summary>
        /// F digits drop trailing zeros, so half a second writes as .5 and a whole second writes no
        /// fraction.
        /// </summary>
        private const string Format = "yyyy-MM-ddTHH:mm:ss.FFFFFFF";

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.Value)
            {
                case null:
                    return objectType == typeof(DateTime) ? default(DateTime) : (DateTime?)null;
                // Tokens Json.NET already parsed arrive here; .DateTime keeps the clock time as
                // read, so 10:00+03:00 becomes 10:00.
                case DateTimeOffset offset:
                    return offset.DateTime;
                case DateTime dateTime:
                    return DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
                case string text when string.IsNullOrWhiteSpace(text):
                    return objectType == typeof(DateTime) ? default(DateTime) : (DateTime?)null;
                default:
                    // AssumeUniversal only supplies an offset when the text lacks one, so the
                    // clock time is never shifted.
                    return DateTimeOffset.Parse(reader.Value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).DateTime;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DateTime)value).ToString(Format, CultureInfo.InvariantCulture));
        }
    }
}
