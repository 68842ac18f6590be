/*
 * Holds the objects that one owner keeps under one relationship and exposes them to data binding.
 * New, and AddNewCore through it, creates each item via the owner's DataManager and raises
 * ObjectCreated once the item is in the list. RemoveItem, which ClearItems calls for every item,
 * takes the item out of the list and out of the manager's registry and then raises ObjectDeleted.
 * GetItemProperties supplies the columns, and each column reads and writes one attribute or link
 * of an item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Description;

namespace Kernel.Data
{
    // Список зависимых объектов; источник данных, колонки которого атрибуты и связи сущности
    public class DMObjectList : BindingList<DMObject>, ITypedList
    {
        public DMObjectList(DMObject owner, RelationShip descriptor)
        {
            Owner = owner;
            Descriptor = descriptor;
        }
        public DMObject Owner { get; private set; }
        public RelationShip Descriptor { get; private set; }
        public DMObject Last
        {
            get { return Count > 0 ? this[Count - 1] : null; }
        }

        public DMObject New()
        {
            // The owner's DataManager builds an object of the relationship's second entity and is
            // given the owner and this list.
            DMObject result = Owner.DataManager.NewObject(Descriptor.Entity_2, Owner, this);
            Add(result);
            // The event is raised after Add, so handlers already find the object in the list.
            Owner.DataManager.OnDataChanged(new ObjectCreated(result));
            return result;
        }
        /// <summary>
        /// BindingList.AddNew, which a grid's new row uses, goes through New, so those rows are
        /// created and announced the same way.
        /// </summary>
        protected override object AddNewCore()
        {
            return New();
        }
        protected override void RemoveItem(int index)
        {
            DMObject removed = this[index];
            base.RemoveItem(index);
            removed.List = null;
            Owner.DataManager.GetObjects(removed.Descriptor).Remove(removed);
            Owner.DataManager.OnDataChanged(new ObjectDeleted(removed));
        }
        protected override void ClearItems()
        {
            // Removing from the end keeps the indices of the remaining items stable and raises one
            // ObjectDeleted per item. With three items, indices 2, 1 and 0 go in that order.
            while (Count > 0)
                RemoveItem(Count - 1);
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            List<PropertyDescriptor> result = new List<PropertyDescriptor>();
            // Attribute columns come first, each typed by the attribute's value type.
            // listAccessors is not used.
            foreach (Description.Attribute attribute in Descriptor.Entity_2.Attributes)
                result.Add(new DMPropertyDescriptor(attribute.Code, attribute.ValueType, true));
            // Next comes one DMObject column for each Owner-role relationship whose second entity
            // is the list's entity.
            foreach (RelationShip relationShip in Owner.DataManager.DataModel.RelationShips)
                if (relationShip.RoleType == eRoleType.Owner && relationShip.Entity_2 == Descriptor.Entity_2)
                    result.Add(new DMPropertyDescriptor(relationShip.Code, typeof(DMObject), false));
            return new PropertyDescriptorCollection(result.ToArray());
        }
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return Descriptor.Code;
        }

        // Колонка источника данных: атрибут или связь объекта
        private class DMPropertyDescriptor : PropertyDescriptor
        {
            private readonly Type type;
            private readonly bool isAttribute;

            /// <summary>
            /// The column name is the attribute or relationship code, and GetValue and SetValue
            /// pass it to the object.
            /// </summary>
            public DMPropertyDescriptor(string code, Type type, bool isAttribute) : base(code, null)
            {
                this.type = type;
                this.isAttribute = isAttribute;
            }
            public override Type ComponentType { get { return typeof(DMObject); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return type; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
            public override object GetValue(object component)
            {
                DMObject dmObject = (DMObject)component;
                return isAttribute ? dmObject.GetValue(Name) : dmObject.GetLink(Name).Target;
            }
            /// <summary>
            /// In a link column, a value that is not a DMObject turns into null through the as cast
            /// and clears the target.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                DMObject dmObject = (DMObject)component;
                if (isAttribute)
                    dmObject.SetValue(Name, value);
                else
                    dmObject.GetLink(Name).Target = value as DMObject;
            }
        }
    }
}
