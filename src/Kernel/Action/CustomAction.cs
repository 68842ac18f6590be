/*
 * Runs an action on a data object, chosen by type. Execute creates the action with Activator,
 * fills in its manager, target and flag, and returns what DoExecute reports. The clone action
 * copies attributes, owner links and, on request, dependent lists into a new item of the target's
 * list.
 */
using System;
using Kernel.Data;
using Kernel.Description;

namespace Kernel.Action
{
    // Действие над объектом данных
    public abstract class CustomAction
    {
        protected DataManager DataManager;
        protected DMObject Target;
        protected bool Flag;

        protected abstract bool DoExecute();

        // Выполнить действие указанного типа; результат - выполнено ли действие
        public static bool Execute(Type actionType, DataManager dataManager, DMObject target, bool flag)
        {
            // The type needs a public parameterless constructor and must derive from CustomAction,
            // or the cast throws.
            CustomAction action = (CustomAction)Activator.CreateInstance(actionType);
            action.DataManager = dataManager;
            action.Target = target;
            action.Flag = flag;
            return action.DoExecute();
        }
    }

    // Копия объекта в конце его списка; признак - копировать и зависимые списки
    public class CloneObjectAction : CustomAction
    {
        protected override bool DoExecute()
        {
            // Top-level objects have no list, so they cannot be cloned.
            if (Target == null || Target.List == null)
                return false;
            CopyObject(Target, Target.List.New());
            return true;
        }
        private void CopyObject(DMObject source, DMObject copy)
        {
            foreach (Description.Attribute attribute in source.Descriptor.Attributes)
                copy.SetValue(attribute.Code, source.GetValue(attribute.Code));
            foreach (RelationShip relationShip in DataManager.DataModel.RelationShips)
            {
                if (relationShip.Holder != source.Descriptor)
                    continue;
                // Owner links are copied to point at the same target; dependent lists are
                // deep-copied only when Flag is set. Example: cloning Casing with Flag gives a new
                // Casing priced 860, linked to SI, with a Bundle of 20.
                if (relationShip.RoleType == eRoleType.Owner)
                    copy.GetLink(relationShip.Code).Target = source.GetLink(relationShip.Code).Target;
                else if (Flag)
                    foreach (DMObject item in source.GetList(relationShip.Code))
                        CopyObject(item, copy.GetList(relationShip.Code).New());
            }
        }
    }
}
