/*
 * Data objects keep attribute values, owner links and dependent lists in dictionaries keyed by
 * code. A link or list is created on first request, after the model confirms that the code names a
 * relationship with the right role for this entity. The value and link setters report each real
 * change to the object's DataManager as ValueChanged or LinkChanged, so assigning an equal value
 * raises nothing.
 */
using System.Collections.Generic;
using Kernel.Description;

namespace Kernel.Data
{
    public class DMObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, DMLink> links = new Dictionary<string, DMLink>();
        private readonly Dictionary<string, DMObjectList> lists = new Dictionary<string, DMObjectList>();
        internal DMObjectList List;

        public DataManager DataManager { get; internal set; }
        public Entity Descriptor { get; internal set; }
        public DMObject Owner { get; internal set; }
        // Положение в списке владельца
        public int Index
        {
            // -1 for objects outside any list, such as those made by CreateObject.
            get { return List != null ? List.IndexOf(this) : -1; }
        }

        public object GetValue(string code)
        {
            object result;
            // An unknown code and a never-set attribute both give null.
            values.TryGetValue(code, out result);
            return result;
        }
        public void SetValue(string code, object value)
        {
            Attribute attribute = Descriptor.FindAttribute(code);
            if (attribute == null)
                throw new KeyNotFoundException(string.Format("{0} has no attribute {1}", Descriptor.Code, code));
            // Equals treats two nulls and equal boxed values as the same, so setting Price to 860m
            // again raises no event.
            if (Equals(GetValue(code), value))
                return;
            values[code] = value;
            DataManager.OnDataChanged(new ValueChanged(this, attribute));
        }
        public DMLink GetLink(string code)
        {
            DMLink result;
            if (!links.TryGetValue(code, out result))
                links[code] = result = new DMLink(this, FindRelationShip(code, eRoleType.Owner));
            return result;
        }
        public DMObjectList GetList(string code)
        {
            DMObjectList result;
            if (!lists.TryGetValue(code, out result))
                lists[code] = result = new DMObjectList(this, FindRelationShip(code, eRoleType.DependentOwner));
            return result;
        }
        private RelationShip FindRelationShip(string code, eRoleType roleType)
        {
            RelationShip result = DataManager.DataModel.FindRelationShip(Descriptor, code);
            // A code that exists with the other role also throws, so GetLink("Products") on a
            // contract fails.
            if (result == null || result.RoleType != roleType)
                throw new KeyNotFoundException(string.Format("{0} has no {1} {2}", Descriptor.Code, roleType, code));
            return result;
        }

        public override string ToString()
        {
            // Shows the first attribute's value, for example a product's Name, and falls back to
            // the entity name when that value is null or the entity has no attributes.
            object value = Descriptor.Attributes.Count > 0 ? GetValue(Descriptor.Attributes[0].Code) : null;
            return value != null ? value.ToString() : Descriptor.Name;
        }
    }

    // Связь объекта с объектом владельцем
    public class DMLink
    {
        private DMObject target;

        public DMLink(DMObject owner, RelationShip descriptor)
        {
            Owner = owner;
            Descriptor = descriptor;
        }
        public DMObject Owner { get; private set; }
        public RelationShip Descriptor { get; private set; }
        public DMObject Target
        {
            get { return target; }
            set
            {
                // Comparison is by reference; only a different target, null included, raises
                // LinkChanged.
                if (target == value)
                    return;
                target = value;
                Owner.DataManager.OnDataChanged(new LinkChanged(Owner, Descriptor));
            }
        }
    }
}
