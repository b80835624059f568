/*
 * Exposes a DataLayoutControl's data binding settings as a separate object for design-time
 * property editing. DataMember, DataSource and the two generation flags read and write straight
 * through to the wrapped control. DataSourceUpdateMode and CreateRepositoryItems are kept only on
 * the wrapper. The attributes give the property grid default values, categories, descriptions and
 * the standard data source and data member editors.
 */
namespace DevExpress.XtraDataLayout.DesignTime {
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;

    using DevExpress.Utils;

    public class DataLayoutControlDesignTimeWrapper {
        /// <summary>
        /// The control that every pass-through property reads from and writes to; it is set once in
        /// the constructor.
        /// </summary>
        DataLayoutControl owner;
        public DataLayoutControlDesignTimeWrapper(DataLayoutControl layoutControl) {
            owner = layoutControl;
            // Starts the two wrapper-only properties at the values in their DefaultValue
            // attributes, so the property grid shows them as unchanged.
            this.DataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnValidation;
            this.CreateRepositoryItems = false;
        }
        [
        DefaultValue(""),
        Localizable(true),
        Category("Data"),
        DXDescription("DevExpress.XtraDataLayout.DataLayoutControl,DataMember"),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))
        ]
        public string DataMember {
            get { return owner.DataMember; }
            set { owner.DataMember = value; }
        }
        [
        DefaultValue((string)null),
        AttributeProvider(typeof(IListSource)),
        Category("Data"),
        DXDescription("DevExpress.XtraDataLayout.DataLayoutControl,DataSource"),
        TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")
        ]
        public virtual object DataSource {
            get { return owner.DataSource; }
            set { owner.DataSource = value; }
        }
        [DefaultValue(DefaultBoolean.Default)]
        [DXDescription("DevExpress.XtraDataLayout.DataLayoutControl,AllowGeneratingNestedGroups")]
        public DefaultBoolean AllowGeneratingNestedGroups {
            get { return owner.AllowGeneratingNestedGroups; }
            set { owner.AllowGeneratingNestedGroups = value; }
        }
        [DefaultValue(DefaultBoolean.Default)]
        [DXDescription("DevExpress.XtraDataLayout.DataLayoutControl,AllowGeneratingCollectionProperties")]
        public DefaultBoolean AllowGeneratingCollectionProperties {
            get { return owner.AllowGeneratingCollectionProperties; }
            set { owner.AllowGeneratingCollectionProperties = value; }
        }
        /// <summary>
        /// Held only by the wrapper; nothing in this class passes it on to the owner control.
        /// </summary>
        [DefaultValue(System.Windows.Forms.DataSourceUpdateMode.OnValidation)]
        public DataSourceUpdateMode DataSourceUpdateMode { get; set; }
        [DefaultValue(false)]
        public bool CreateRepositoryItems { get; set; }
    }
}
