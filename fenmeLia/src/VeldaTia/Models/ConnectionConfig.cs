using fenmeLia.VeldaTia.Common;
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    /// <summary>
    /// Host connection answer. The lower-case fields are the current ones; the mixed-case pairs are
    /// kept only for older readers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectionConfig : BaseSerializer<ConnectionConfig>
    {
        /// <summary>
        /// 2021-10-11 yapılan değişiklikten sonra güncellendi
        /// </summary>
        public string username
        {
            get;
            set;
        }
        /// <summary>
        /// 2021-10-11 yapılan değişiklikten sonra güncellendi
        /// </summary>
        public string password
        {
            get;
            set;
        }
        /// <summary>
        /// 2021-10-11 yapılan değişiklikten sonra güncellendi
        /// </summary>
        public long dbtype
        {
            get;
            set;
        }
        /// <summary>
        /// 2021-10-11 yapılan değişiklikten sonra güncellendi
        /// </summary>
        public string servername
        {
            get;
            set;
        }
        /// <summary>
        /// 2021-10-11 yapılan değişiklikten sonra güncellendi
        /// </summary>
        public string dbname
        {
            get;
            set;
        }

        /// <summary>
        /// Depreciate Edilmiştir Artık callback.base64 decode ederek üretilecek response nesnesi kullanılmalıdır.
        /// </summary>
        public string userName
        {
            get;
            set;
        }

        /// <summary>
        /// Depreciate Edilmiştir Artık callback.base64 decode ederek üretilecek response nesnesi kullanılmalıdır.
        /// </summary>
        public string passWord
        {
            get;
            set;
        }
        
        /// <summary>
        /// Depreciate Edilmiştir Artık callback.base64 decode ederek üretilecek response nesnesi kullanılmalıdır.
        /// </summary>
        public int DBType
        {
            get;
            set;
        }

        /// <summary>
        /// Depreciate Edilmiştir Artık callback.base64 decode ederek üretilecek response nesnesi kullanılmalıdır.
        /// </summary>
        public string serverName
        {
            get;
            set;
        }

        /// <summary>
        /// Depreciate Edilmiştir Artık callback.base64 decode ederek üretilecek response nesnesi kullanılmalıdır.
        /// </summary>
        public string DBName
        {
            get;
            set;
        }

        /// <summary>
        /// 2021-10-11 yapılan değişiklikten sonra güncellendi
        /// </summary>
        public string AccessToken
        {
            get;
            set;
        }
    }
}
