/*
 * Binds the controls of a user control to one data object. ActivateForm walks the control tree
 * and, from each control's type and name, creates a handler tied to an attribute, link or list;
 * DataManager must be set first, because names are resolved against its DataModel. Setting Object
 * makes every handler read its object. Each DataChanged event of the manager goes to every
 * handler. Nested CustomForms bind their own controls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using HandlersLibrary;
using HandlersLibrary.DevExp;
using Kernel.Data;
using Kernel.Description;

namespace Kernel.Edit
{
    // Форма редактирования объекта данных: компоненты формы связаны с данными через обработчики
    public class CustomForm : UserControl
    {
        private readonly List<CustomHandler> handlers = new List<CustomHandler>();
        private DMObject dmObject;
        private DataManager dataManager;

        // Изменения данных менеджера показывают компоненты формы
        public DataManager DataManager
        {
            get { return dataManager; }
            // The old manager is unsubscribed first, so the form listens to at most one manager,
            // and assigning the same manager again does not subscribe twice.
            set
            {
                if (dataManager != null)
                    dataManager.DataChanged -= DataManager_DataChanged;
                dataManager = value;
                if (dataManager != null)
                    dataManager.DataChanged += DataManager_DataChanged;
            }
        }
        // Объект формы: при установке все обработчики показывают свои объекты
        public DMObject Object
        {
            get { return dmObject; }
            set
            {
                // There is no equality check, so assigning the current object again makes every
                // handler re-read it. Only handlers built by an earlier ActivateForm are reached.
                dmObject = value;
                foreach (CustomHandler ch in handlers)
                    ch.Read(GetCustomComponentObject(ch.Control));
                AfterReadObject();
            }
        }

        // Создание обработчиков компонент формы, кроме вложенных форм
        public void ActivateForm()
        {
            handlers.Clear();
            CreateHandlers(this);
        }
        private void CreateHandlers(Control control)
        {
            foreach (Control innerControl in control.Controls)
            {
                // continue also skips the recursive call below, so nothing inside a nested form
                // gets a handler from this form.
                if (innerControl is CustomForm)
                    continue;
                CustomHandler ch = CreateHandler(innerControl);
                if (ch != null)
                    handlers.Add(ch);
                // Recursion goes on even into a control that got a handler, so editors placed
                // inside split panels still get their own handlers.
                CreateHandlers(innerControl);
            }
        }
        // Обработчик выбирается по типу компонента и по его имени
        private CustomHandler CreateHandler(Control control)
        {
            object descriptor = null;
            // DataManager must not be null here, or reading DataModel throws. For example, a
            // GridControl named grd_Order_Lines, where Lines is a DependentOwner relationship of
            // Order, parses as List and gets an hGridControl.
            eHandlerType handlerType = CustomHandler.ParseName(DataManager.DataModel, control.Name, ref descriptor);
            if (control is VGridControl || control is SplitContainerControl)
                return new CustomHandler(this, control, null);
            if (handlerType == eHandlerType.List && control is GridControl)
                return new hGridControl(this, control as GridControl, descriptor as RelationShip);
            if (handlerType == eHandlerType.List && control is TreeList)
                return new hTreeList(this, control as TreeList, descriptor as RelationShip);
            if (handlerType == eHandlerType.Link && control is LookUpEdit)
                return new hLookUpEdit(this, control as BaseEdit, descriptor as RelationShip);
            if (handlerType == eHandlerType.Link && control is ComboBoxEdit)
                return new hComboBoxEdit(this, control as BaseEdit, descriptor as RelationShip);
            // DateEdit is tested before the general BaseEdit case, since a DateEdit also passes
            // the BaseEdit test. A recognised name on a control of no matching type gives null, so
            // that control gets no handler.
            if (handlerType == eHandlerType.Attribute && control is DateEdit)
                return new hDateTimeEdit(this, control as BaseEdit, descriptor as Attribute);
            if (handlerType == eHandlerType.Attribute && control is BaseEdit)
                return new dxEdit(this, control as BaseEdit, descriptor as Attribute);
            return null;
        }
        public CustomHandler GetHandler(Control control)
        {
            return handlers.Find(ch => ch.Control == control);
        }

        private void DataManager_DataChanged(object sender, CustomModification modification)
        {
            ReadModification(modification);
        }
        // Каждый обработчик перечитывает изменение, если показывает измененный объект
        protected virtual void ReadModification(CustomModification aModification)
        {
            foreach (CustomHandler ch in handlers)
                ch.ReadModification(aModification);
        }
        protected override void Dispose(bool disposing)
        {
            // Setting DataManager to null unsubscribes the form, so the manager's event no longer
            // refers to the disposed form.
            if (disposing)
                DataManager = null;
            base.Dispose(disposing);
        }

        protected virtual void AfterReadObject() { }
        public virtual bool FindModificationPlace(CustomModification aModification)
        {
            return false;
        }
        public virtual object GetFunctionValue(string aCode, DMObject aObject)
        {
            return null;
        }
        // Объект, который показывает компонент
        protected virtual DMObject GetCustomComponentObject(Component aComponent)
        {
            return Object;
        }
    }
}
