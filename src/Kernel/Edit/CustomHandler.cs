/*
 * Ties one form control to an attribute, link or list of the object the form shows. ParseName
 * turns a control name into a handler type and a descriptor. Read keeps the given object only when
 * it belongs to the entity that holds the descriptor, then calls Show, which subclasses override
 * to display it.
 */
using System.Windows.Forms;
using Kernel.Configuration;
using Kernel.Data;
using Kernel.Description;

namespace Kernel.Edit
{
    public enum eHandlerType
    {
        Unknown,
        Attribute,
        Link,
        List
    }

    // Связь компонента формы с атрибутом, связью или списком объекта
    public class CustomHandler
    {
        public CustomHandler(CustomForm form, Control control, object descriptor)
        {
            Form = form;
            Control = control;
            Descriptor = descriptor;
        }
        public CustomForm Form { get; private set; }
        public Control Control { get; private set; }
        public object Descriptor { get; private set; }
        // Показываемый объект: объект сущности, которой принадлежит описатель
        protected DMObject DMObject { get; private set; }

        internal void Read(DMObject dmObject)
        {
            Entity holder = Descriptor is Attribute ? (Descriptor as Attribute).Entity : Descriptor is RelationShip ? (Descriptor as RelationShip).Holder : null;
            // Entities are compared by reference. An object of another entity leaves DMObject
            // null, and Show still runs in that case.
            DMObject = dmObject != null && dmObject.Descriptor == holder ? dmObject : null;
            Show();
        }
        protected virtual void Show() { }
        // Изменение данных: компонент показывает его, если оно касается показываемого объекта
        protected internal virtual void ReadModification(CustomModification modification) { }

        // Имя компонента или колонки: <префикс>_<код сущности>_<код атрибута, связи или списка>
        public static eHandlerType ParseName(Model model, string name, ref object descriptor)
        {
            descriptor = null;
            // The name is split into at most three parts, so the last part keeps any further
            // underscores: "ed_Order_Due_Date" gives entity Order and code Due_Date, and the
            // prefix is ignored. A null name, or one with fewer than two underscores, gives
            // Unknown.
            string[] parts = (name ?? "").Split(new char[] { '_' }, 3);
            Entity entity = model != null && parts.Length == 3 ? model.FindEntity(parts[1]) : null;
            if (entity == null)
                return eHandlerType.Unknown;
            // An attribute wins over a relationship that has the same code.
            descriptor = entity.FindAttribute(parts[2]);
            if (descriptor != null)
                return eHandlerType.Attribute;
            RelationShip relationShip = model.FindRelationShip(entity, parts[2]);
            descriptor = relationShip;
            if (relationShip == null)
                return eHandlerType.Unknown;
            // An Owner relationship shows one linked object; any other role gives a list.
            return relationShip.RoleType == eRoleType.Owner ? eHandlerType.Link : eHandlerType.List;
        }
    }

    // Источник данных грид компонента: список объектов
    public class HandlerBindingSource : BindingSource { }
}
