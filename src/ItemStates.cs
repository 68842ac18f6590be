/*
 * Defines three states for navigator buttons: Normal, Hot and Selected.
 */
namespace Navigator
{
    public enum NavButtonState
    {
        Normal,
        Hot,
        Selected
    };
}
