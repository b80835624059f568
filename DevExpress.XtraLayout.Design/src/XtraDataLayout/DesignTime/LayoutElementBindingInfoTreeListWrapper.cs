/*
 * Adapts one LayoutElementBindingInfo into a row for a data-bound tree list, with ID and ParentID
 * supplying the hierarchy. When owner is null the row is a placeholder: Caption and DataMember
 * both return fakeCaption, and Visible is stored locally. Rows whose owner has inner binding info
 * report empty strings for BoundPropertyName and EditorType, and so act as groups.
 */
namespace DevExpress.XtraDataLayout.DesignTime {
    using System;

    public class LayoutElementBindingInfoTreeListWrapper {
        readonly ControlsManager manager;
        bool visibleCore;

        /// <summary>
        /// Text shown as both Caption and DataMember for placeholder rows; it starts out empty.
        /// </summary>
        internal string fakeCaption;
        internal readonly LayoutElementBindingInfo owner;

        public LayoutElementBindingInfoTreeListWrapper(LayoutElementBindingInfo owner, ControlsManager manager, int id, int parentID) {
            this.ID = id;
            this.ParentID = parentID;
            this.manager = manager;
            this.owner = owner;
            this.fakeCaption = string.Empty;
        }

        public string BoundPropertyName {
            get {
                if(owner == null || owner.InnerLayoutElementsBindingInfo != null)
                    return string.Empty;
                return owner.BoundPropertyName;
            }
            set {
                if(owner == null) return;
                owner.BoundPropertyName = value;
            }
        }

        public string Caption {
            get {
                if(owner == null)
                    return fakeCaption;
                return owner.GetCaption();
            }
        }

        public string DataMember {
            get {
                if(owner == null)
                    return fakeCaption;
                return owner.DataMember;
            }
        }

        public string EditorType {
            get {
                if(owner == null || owner.InnerLayoutElementsBindingInfo != null)
                    return string.Empty;
                return owner.EditorType.Name;
            }
            // Resolves an editor type by its short Name. The types suggested for the field's data
            // type are searched first, then the remaining controls. The first name match wins, and
            // an unknown name leaves EditorType unchanged.
            set {
                if(owner == null)
                    return;
                Type[] types = manager.GetSuggestedControls(owner.DataInfo.Type);
                foreach(Type type in types)
                    if(type.Name == value) {
                        owner.EditorType = type;
                        return;
                    }
                Type[] others = manager.GetOtherControls(types);
                foreach(Type type in others)
                    if(type.Name == value) {
                        owner.EditorType = type;
                        return;
                    }
                return;
            }
        }
        public int ID { get; set; }
        public int ParentID { get; set; }
        /// <summary>
        /// Placeholder rows keep visibility in visibleCore; rows with an owner read and write the
        /// owner's Visible instead.
        /// </summary>
        public bool Visible {
            get {
                if(owner != null)
                    return owner.Visible;
                return visibleCore; 
            }
            set {
                if(owner != null) {
                    owner.Visible = value;
                    return;
                }
                visibleCore = value;
            }
        }
    }
}
