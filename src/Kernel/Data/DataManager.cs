/*
 * Stores every object it builds in a list per entity and passes modifications on to DataChanged
 * subscribers. CreateObject makes top-level objects and reports ObjectCreated. NewObject is the
 * internal path that builds and registers an object with an owner and a list, and reports nothing
 * itself.
 */
using System;
using System.Collections.Generic;
using Kernel.Configuration;
using Kernel.Description;

namespace Kernel.Data
{
    public delegate void DataChangedEventHandler(object sender, CustomModification modification);

    // Хранилище объектов данных модели
    public class DataManager
    {
        private readonly Dictionary<Entity, List<DMObject>> objects = new Dictionary<Entity, List<DMObject>>();

        public DataManager(Model dataModel)
        {
            DataModel = dataModel;
        }
        public Model DataModel { get; private set; }
        public event DataChangedEventHandler DataChanged;

        // Объекты сущности, которые хранит менеджер
        public List<DMObject> GetObjects(Entity entity)
        {
            List<DMObject> result;
            // Lists are created on first request, so an entity with no objects yields an empty
            // list that is kept and returned again.
            if (!objects.TryGetValue(entity, out result))
                objects[entity] = result = new List<DMObject>();
            return result;
        }
        // Создание объекта верхнего уровня
        public DMObject CreateObject(Entity entity)
        {
            DMObject result = NewObject(entity, null, null);
            OnDataChanged(new ObjectCreated(result));
            return result;
        }
        internal DMObject NewObject(Entity entity, DMObject owner, DMObjectList list)
        {
            // An entity without a realisation type gets a plain DMObject; the type needs a
            // parameterless constructor.
            DMObject result = (DMObject)Activator.CreateInstance(entity.RealisationType ?? typeof(DMObject));
            result.DataManager = this;
            result.Descriptor = entity;
            result.Owner = owner;
            result.List = list;
            GetObjects(entity).Add(result);
            return result;
        }
        internal void OnDataChanged(CustomModification modification)
        {
            // With no subscribers the modification is dropped.
            if (DataChanged != null)
                DataChanged(this, modification);
        }
    }
}
