/*
 * One request shape shared by every host action. Each AppHelper method fills only the fields its
 * actType uses: restApi sets restMethod, urlParam, content, restApiVer, firmId, progId, username
 * and password; openForm sets mode, formId and refId; openLookUp sets NetLookUp. Fields left unset
 * stay null.
 */
using fenmeLia.VeldaTia.Common;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class HostExecutionReq : BaseSerializer<HostExecutionReq>
    {
        /// <summary>
        /// Usually a HostActionType name such as "restApi"; OpenLookUp sends the literal
        /// "openLookUp".
        /// </summary>
        public string actType
        {
            get;
            set;
        }

        public string formId
        {
            get;
            set;
        }

        /// <summary>
        /// OpenDorlevelForm puts the program id here, while OpenForm passes the caller's refId.
        /// </summary>
        public string refId
        {
            get;
            set;
        }

        public string result_code
        {
            get;
            set;
        }

        public string result_message
        {
            get;
            set;
        }

        public string username
        {
            get;
            set;
        }

        public string password
        {
            get;
            set;
        }

        public string firmId
        {
            get;
            set;
        }

        public string restMethod
        {
            get;
            set;
        }

        public string urlParam
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the REST body in RestCall and the serialized Values list in OpenDorlevelForm.
        /// </summary>
        public string content
        {
            get;
            set;
        }

        public string restApiVer
        {
            get;
            set;
        }

        public string progId
        {
            get;
            set;
        }

        public string NetLookUp
        {
            get;
            set;
        }

        public string mode
        {
            get;
            set;
        }

        public string path
        {
            get;
            set;
        }

        public string author
        {
            get;
            set;
        }

        public string editPassword
        {
            get;
            set;
        }

        public string url
        {
            get;
            set;
        }
    }
}
