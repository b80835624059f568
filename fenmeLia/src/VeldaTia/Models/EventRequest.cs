using fenmeLia.VeldaTia.Common;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EventRequest : BaseSerializer<EventRequest>
    {

        /// <summary>
        /// event tetiklenen formun adı
        /// </summary>
        public string formName
        {
            // Name of the form that raised the event.
            get;
            set;
        }
        /// <summary>
        /// event tetiklenen form verisi
        /// </summary>
        public JObject formData
        {
            get;
            set;
        }
        /// <summary>
        /// event tetiklenen dorlevel control adı
        /// </summary>
        public string controlName
        {
            get;
            set;
        }
        /// <summary>
        /// event tetiklenen netsisc control indexi
        /// </summary>
        public int controlIndex
        {
            get;
            set;
        }
        /// <summary>
        /// eventiin tetiklendiği erp modul ve form id si
        /// </summary>
        public int formId
        {
            // Module and form number in the ERP for the raising form.
            get;
            set;
        }
        /// <summary>
        /// event tipleri /undefined-0/open-1/btXmlClick-2/activated-3/closed-4
        /// </summary>
        public int eventType
        {
            // 0 undefined, 1 open, 2 btXmlClick, 3 activated, 4 closed.
            get;
            set;
        }
        /// <summary>
        /// undefined-0/button-1/textbox-2/listbox-3/combobox-4/radiobutton-5/checkbox-6/label-7
        /// </summary>
        public int data
        {
            // Holds the kind of control, not form values: 0 undefined through 7 label.
            get;
            set;
        }

        /// <summary>
        /// eğer openform ise açan formun id si
        /// </summary>
        public int openFormId
        {
            // Set only for open events.
            get;
            set;
        }

        /// <summary>
        /// eğer saved event ise kaydedilip edilemediği
        /// </summary>
        public bool savedData
        {
            get;
            set;
        }
    }
}
