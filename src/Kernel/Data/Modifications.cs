/*
 * Describes single changes to data objects and the errors raised about them. Each modification
 * records the affected DMObject. ValueChanged also names the changed Attribute and LinkChanged the
 * changed RelationShip, so a receiver can tell which part of the object changed. CustomForm passes
 * these objects on to each of its handlers.
 */
using System;
using Kernel.Description;

namespace Kernel.Data
{
    // Изменение данных
    public class CustomModification
    {
        public CustomModification(DMObject modifiedObject)
        {
            Object = modifiedObject;
        }
        public DMObject Object { get; private set; }
    }

    public class ValueChanged : CustomModification
    {
        public ValueChanged(DMObject modifiedObject, Description.Attribute desciptor) : base(modifiedObject)
        {
            Desciptor = desciptor;
        }
        public Description.Attribute Desciptor { get; private set; }
    }

    public class LinkChanged : CustomModification
    {
        public LinkChanged(DMObject modifiedObject, RelationShip desciptor) : base(modifiedObject)
        {
            Desciptor = desciptor;
        }
        public RelationShip Desciptor { get; private set; }
    }

    public class ObjectCreated : CustomModification
    {
        public ObjectCreated(DMObject createdObject) : base(createdObject) { }
    }

    public class ObjectDeleted : CustomModification
    {
        public ObjectDeleted(DMObject deletedObject) : base(deletedObject) { }
    }

    public class DMLinkException : Exception
    {
        public DMLinkException(string message, DMLink link) : base(message)
        {
            Link = link;
        }
        public DMLink Link { get; private set; }
    }

    public class ObjectValueIsNullException : Exception
    {
        /// <summary>
        /// With code "Name" the message reads: The value "Name" of the object "X" is not set, where
        /// X is the object's ToString text.
        /// </summary>
        public ObjectValueIsNullException(DMObject dmObject, string code)
            : base(string.Format("The value \"{0}\" of the object \"{1}\" is not set.", code, dmObject))
        {
            Object = dmObject;
            Code = code;
        }
        public DMObject Object { get; private set; }
        public string Code { get; private set; }
    }
}
