/*
 * Describes the data model. An Entity has a code, a name, the .NET type that realises its objects
 * and a list of attributes. A RelationShip joins two entities, and its role decides which side
 * stores it. Handlers look these descriptors up by code to bind form controls.
 */
using System;
using System.Collections.Generic;

namespace Kernel.Description
{
    public enum eRoleType
    {
        // Каждый объект Entity_2 ссылается на один объект Entity_1
        Owner,
        // Каждый объект Entity_1 владеет списком объектов Entity_2
        DependentOwner
    }

    public class Entity
    {
        public Entity(string code, string name, Type realisationType)
        {
            Code = code;
            Name = name;
            RealisationType = realisationType;
        }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public Type RealisationType { get; private set; }
        public List<Attribute> Attributes = new List<Attribute>();

        /// <summary>
        /// Codes are not checked for duplicates. With two attributes of one code, FindAttribute
        /// returns the one added first; it returns null when none matches.
        /// </summary>
        public Attribute AddAttribute(string code, Type valueType)
        {
            Attribute attribute = new Attribute(this, code, valueType);
            Attributes.Add(attribute);
            return attribute;
        }
        public Attribute FindAttribute(string code)
        {
            return Attributes.Find(a => a.Code == code);
        }
    }

    public class Attribute
    {
        public Attribute(Entity entity, string code, Type valueType)
        {
            Entity = entity;
            Code = code;
            ValueType = valueType;
        }
        public Entity Entity { get; private set; }
        public string Code { get; private set; }
        public Type ValueType { get; private set; }
    }

    public class RelationShip
    {
        public RelationShip(string code, string name, Entity entity_1, Entity entity_2, eRoleType roleType)
        {
            Code = code;
            Name = name;
            Entity_1 = entity_1;
            Entity_2 = entity_2;
            RoleType = roleType;
        }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public Entity Entity_1 { get; private set; }
        public Entity Entity_2 { get; private set; }
        public eRoleType RoleType { get; private set; }
        // Сущность, объекты которой хранят связь или список
        public Entity Holder
        {
            // With Owner, each Entity_2 object holds one link, so Entity_2 is the holder. With
            // DependentOwner, each Entity_1 object holds the list, so Entity_1 is the holder.
            get { return RoleType == eRoleType.Owner ? Entity_2 : Entity_1; }
        }
    }
}
