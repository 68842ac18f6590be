/*
 * Holds a model's entities and relationships in insertion order; data objects resolve their
 * attributes, links and lists through it.
 */
using System;
using System.Collections.Generic;
using Kernel.Description;

namespace Kernel.Configuration
{
    // Модель данных: сущности и связи между ними
    public class Model
    {
        public List<Entity> Entities = new List<Entity>();
        public List<RelationShip> RelationShips = new List<RelationShip>();

        public Entity AddEntity(string code, string name, Type realisationType)
        {
            Entity entity = new Entity(code, name, realisationType);
            Entities.Add(entity);
            return entity;
        }
        public RelationShip AddRelationShip(string code, string name, Entity entity_1, Entity entity_2, eRoleType roleType)
        {
            RelationShip relationShip = new RelationShip(code, name, entity_1, entity_2, roleType);
            RelationShips.Add(relationShip);
            return relationShip;
        }
        public Entity FindEntity(string code)
        {
            // Returns null when no entity has the code; if codes repeat, the first entity added
            // wins.
            return Entities.Find(e => e.Code == code);
        }
        // Связь или список с указанным кодом у объектов сущности
        public RelationShip FindRelationShip(Entity holder, string code)
        {
            // Codes need to be unique only per holder: MainForm adds two UnitSystem relationships,
            // and the holder decides between them. No match gives null.
            return RelationShips.Find(r => r.Holder == holder && r.Code == code);
        }
    }
}
