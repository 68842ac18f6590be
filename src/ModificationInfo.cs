/*
 * Pairs a NavButton with untyped undo data; the constructor stores both as given, including nulls.
 */
namespace Navigator
{
    public class ModificationInfo
    {
        public NavButton Item;
        public object UndoInfo;

        public ModificationInfo(NavButton item, object undoInfo)
        {
            Item = item;
            UndoInfo = undoInfo;
        }
    }

}
