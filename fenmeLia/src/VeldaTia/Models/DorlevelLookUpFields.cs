/*
 * Describes one lookup column as a type code, a field name and a caption. Instances go into
 * DorlevelNetLookUp.LookUpFields.
 */
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DorlevelLookUpFields
    {
        public int FieldType
        {
            get;
            set;
        }

        public string FieldName
        {
            get;
            set;
        }

        public string FieldCaption
        {
            get;
            set;
        }
    }
}
