using Newtonsoft.Json;

namespace fenmeLia.VeldaTia.Common
{
    /// <summary>
    /// Host messages serialize themselves as JSON.
    /// </summary>
    public abstract class BaseSerializer<T>
    {
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
