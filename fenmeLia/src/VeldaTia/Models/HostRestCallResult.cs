/*
 * Reply shape parsed by RestCall<T> and by the report, upload, download and PDF methods.
 * HasSucceeded is true only when result_code is 0, which is also the default when the reply omits
 * it.
 */
namespace fenmeLia.VeldaTia.Models
{
    public class HostRestCallResult<T>
    {
        public int result_code
        {
            get;
            set;
        }

        public string result_message
        {
            get;
            set;
        }

        public T result
        {
            get;
            set;
        }

        public string path
        {
            get;
            set;
        }

        public bool HasSucceeded()
        {
            return this.result_code == 0;
        }
    }
}
