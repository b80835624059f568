/*
 * Wraps a Data value with Success, Message and ErrorScope. Success starts true and ErrorScope
 * starts None, so a new Result reads as a success until a caller changes it.
 */
using welriDor.Common.Models.Enums;
using welriDor.Common.Models.Visa;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace welriDor.Common.Models
{
    public class Result<T>
    {
        public bool Success { get; set; } = true;
        public string Message { get; set; }
        private T data;

        public ErrorScope ErrorScope { get; set; } = ErrorScope.None;
        public T Data
        {
            get => data;

            set => data = value;
        }
    }
}
