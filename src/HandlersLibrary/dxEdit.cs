/*
 * Two-way binding of a DevExpress editor to one attribute of the bound object. Show copies the
 * value into the editor, and the editor's change event writes it back through WriteValue. The
 * reading flag stops Show's own assignment from being written back as if it were a user edit.
 */
using System;
using DevExpress.XtraEditors;
using Kernel.Data;
using Kernel.Description;
using Kernel.Edit;

namespace HandlersLibrary.DevExp
{
    // Редактор значения атрибута объекта
    public class dxEdit : CustomHandler
    {
        /// <summary>
        /// True only while Show assigns EditValue; the finally block clears it even if ReadValue
        /// throws.
        /// </summary>
        private bool reading;

        public dxEdit(CustomForm form, BaseEdit edit, object descriptor) : base(form, edit, descriptor)
        {
            edit.EditValueChanged += new EventHandler(Edit_EditValueChanged);
        }
        protected BaseEdit Edit
        {
            get { return Control as BaseEdit; }
        }
        protected override void Show()
        {
            reading = true;
            try
            {
                Edit.EditValue = DMObject != null ? ReadValue() : null;
            }
            finally
            {
                reading = false;
            }
        }
        protected internal override void ReadModification(CustomModification modification)
        {
            // Only a value change of this same attribute on this same object triggers a refresh.
            if (DMObject != null && modification.Object == DMObject && modification is ValueChanged && (modification as ValueChanged).Desciptor == Descriptor)
                Show();
        }
        protected virtual object ReadValue()
        {
            return DMObject.GetValue((Descriptor as Kernel.Description.Attribute).Code);
        }
        protected virtual void WriteValue(object value)
        {
            DMObject.SetValue((Descriptor as Kernel.Description.Attribute).Code, value);
        }
        // Новое значение редактора записывается в объект
        private void Edit_EditValueChanged(object sender, EventArgs e)
        {
            if (!reading && DMObject != null)
                WriteValue(Edit.EditValue);
        }
    }
}
