/*
 * Declares what a navigator panel supplies: its buttons, images, hosting and scroll controls, a
 * DMObject binding, and lookups between buttons and category types.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Kernel.Data;

namespace Navigator
{
    public interface ITreeItems
    {
        NavButton InitItem();
        Control ItemsControl();
        ImageList ItemsImages();
        List<NavButton> Items();
        UserControl SelfControl();
        void SetDMObject(DMObject dmObject);
        DevExpress.XtraEditors.XtraScrollableControl ScrollControl();
        List<System.Type> GetButtonCategory(NavButton button);
        NavButton FindButtonByCategory(System.Type typeCategory);
        /// <summary>
        /// Has the standard event-handler signature, so it can be attached directly to events.
        /// </summary>
        void UpdateCustomControls(object sender, System.EventArgs e);
    }
}
