using System.Collections.Generic;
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
            SetChoices(Form.DataManager.GetObjects(RelationShip.Entity_1));
            return DMObject.GetLink(RelationShip.Code).Target;
        }
        protected override void WriteValue(object value)
        {
            DMObject.GetLink(RelationShip.Code).Target = value as DMObject;
        }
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

    // Грид компонент со списком зависимых объектов
    public class hGridControl : CustomHandler
    {
        private readonly HandlerBindingSource bindingSource = new HandlerBindingSource();

        public hGridControl(CustomForm form, GridControl gc, RelationShip relationShip) : base(form, gc, relationShip)
        {
            // Колонки связаны с атрибутами и связями строк по именам
            object descriptor = null;
            foreach (BaseView bv in gc.ViewCollection)
                if (bv is ColumnView)
                    foreach (GridColumn gcol in (bv as ColumnView).Columns)
                        if (ParseName(form.DataManager.DataModel, gcol.Name, ref descriptor) != eHandlerType.Unknown)
                            gcol.FieldName = descriptor is Attribute ? (descriptor as Attribute).Code : (descriptor as RelationShip).Code;
            gc.DataSource = bindingSource;
        }
        protected override void Show()
        {
            DMObjectList list = DMObject != null ? DMObject.GetList((Descriptor as RelationShip).Code) : null;
            if (bindingSource.DataSource != list)
                bindingSource.DataSource = list;
        }
    }

    // Источник данных дерева: узел дерева - индекс в списке
    public class TreeListBindingSource : BindingSource { }

    // Дерево со списком зависимых объектов
    public class hTreeList : CustomHandler
    {
        private readonly TreeListBindingSource bindingSource = new TreeListBindingSource();

        public hTreeList(CustomForm form, TreeList tl, RelationShip relationShip) : base(form, tl, relationShip)
        {
            tl.DataSource = bindingSource;
        }
        protected override void Show()
        {
            DMObjectList list = DMObject != null ? DMObject.GetList((Descriptor as RelationShip).Code) : null;
            if (bindingSource.DataSource != list)
                bindingSource.DataSource = list;
        }
    }
}
