/*
 * Handlers that bind DevExpress controls to objects of the data manager. hLookUpEdit and
 * hComboBoxEdit edit an owner link and offer the objects of the relationship's Entity_1 as
 * choices. hGridControl and hTreeList show a dependent list through a BindingSource. Each handler
 * filters modifications in ReadModification and refreshes only what they touch.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using HandlersLibrary.DevExp;
using Kernel.Data;
using Kernel.Description;
using Kernel.Edit;

namespace HandlersLibrary
{
    // Редактор даты
    public class hDateTimeEdit : dxEdit
    {
        public hDateTimeEdit(CustomForm form, BaseEdit edit, Attribute attribute) : base(form, edit, attribute) { }
    }

    // Выбор объекта владельца из объектов менеджера данных
    public class hLookUpEdit : dxEdit
    {
        public hLookUpEdit(CustomForm form, BaseEdit edit, RelationShip relationShip) : base(form, edit, relationShip) { }
        protected RelationShip RelationShip
        {
            get { return Descriptor as RelationShip; }
        }
        protected override object ReadValue()
        {
            // Choices are rebuilt on every read from all objects of Entity_1 that the manager
            // holds; with the model built in MainForm, a UnitSystem link is offered both unit
            // systems.
            SetChoices(Form.DataManager.GetObjects(RelationShip.Entity_1));
            return DMObject.GetLink(RelationShip.Code).Target;
        }
        protected override void WriteValue(object value)
        {
            DMObject.GetLink(RelationShip.Code).Target = value as DMObject;
        }
        // Связь показывается заново при ее изменении и при изменении объектов, из которых ее выбирают
        protected internal override void ReadModification(CustomModification modification)
        {
            // Because && binds tighter than ||, the editor refreshes when any object of the choice
            // entity changes, or when this object's own link for this relationship changes;
            // nothing happens while no object is bound.
            if (DMObject != null && (modification.Object.Descriptor == RelationShip.Entity_1 || modification.Object == DMObject && modification is LinkChanged && (modification as LinkChanged).Desciptor == RelationShip))
            {
                Show();
                Edit.Refresh();
            }
        }
        /// <summary>
        /// Overridden where the editor keeps its choices elsewhere, as hComboBoxEdit does with its
        /// item list.
        /// </summary>
        protected virtual void SetChoices(List<DMObject> choices)
        {
            (Edit as LookUpEdit).Properties.DataSource = choices;
        }
    }

    public class hComboBoxEdit : hLookUpEdit
    {
        public hComboBoxEdit(CustomForm form, BaseEdit edit, RelationShip relationShip) : base(form, edit, relationShip) { }
        protected override void SetChoices(List<DMObject> choices)
        {
            (Edit as ComboBoxEdit).Properties.Items.Clear();
            (Edit as ComboBoxEdit).Properties.Items.AddRange(choices);
        }
    }

    // Компонент со списком зависимых объектов
    public abstract class hObjectList : CustomHandler
    {
        protected hObjectList(CustomForm form, Control control, RelationShip relationShip, BindingSource bindingSource) : base(form, control, relationShip)
        {
            BindingSource = bindingSource;
        }
        protected BindingSource BindingSource { get; private set; }
        protected override void Show()
        {
            // Without a bound object the source is cleared; the source is reassigned only for a
            // different list, so the bound control is not reset needlessly.
            DMObjectList list = DMObject != null ? DMObject.GetList((Descriptor as RelationShip).Code) : null;
            if (BindingSource.DataSource != list)
                BindingSource.DataSource = list;
        }
        // Строка показывается заново, если изменен ее объект или объект в одной из ее колонок
        protected internal override void ReadModification(CustomModification modification)
        {
            DMObjectList list = BindingSource.DataSource as DMObjectList;
            // Creations and deletions end the method here, before any row is examined.
            if (list == null || modification is ObjectCreated || modification is ObjectDeleted)
                return;
            // Example: renaming the SI unit system resets each row that is that object, and each
            // row with a property that returns that object.
            PropertyDescriptorCollection properties = list.GetItemProperties(null);
            for (int i = 0; i < list.Count; i++)
                if (list[i] == modification.Object || properties.Cast<PropertyDescriptor>().Any(pd => pd.GetValue(list[i]) == modification.Object))
                    BindingSource.ResetItem(i);
        }
    }

    // Грид компонент со списком зависимых объектов
    public class hGridControl : hObjectList
    {
        public hGridControl(CustomForm form, GridControl gc, RelationShip relationShip) : base(form, gc, relationShip, new HandlerBindingSource())
        {
            // Колонки связаны с атрибутами и связями строк по именам
            object descriptor = null;
            // Columns in every column view are handled. A column whose name ParseName cannot
            // resolve keeps its FieldName, and a resolved column gets the Code of its attribute or
            // relationship.
            foreach (BaseView bv in gc.ViewCollection)
                if (bv is ColumnView)
                    foreach (GridColumn gcol in (bv as ColumnView).Columns)
                        if (ParseName(form.DataManager.DataModel, gcol.Name, ref descriptor) != eHandlerType.Unknown)
                            gcol.FieldName = descriptor is Attribute ? (descriptor as Attribute).Code : (descriptor as RelationShip).Code;
            // The grid is bound only through BindingSource, which Show later points at the
            // object's dependent list.
            gc.DataSource = BindingSource;
        }
    }

    // Источник данных дерева: узел дерева - индекс в списке
    public class TreeListBindingSource : BindingSource { }

    // Дерево со списком зависимых объектов
    public class hTreeList : hObjectList
    {
        public hTreeList(CustomForm form, TreeList tl, RelationShip relationShip) : base(form, tl, relationShip, new TreeListBindingSource())
        {
            tl.DataSource = BindingSource;
        }
    }
}
