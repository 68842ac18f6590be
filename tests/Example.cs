using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Navigator;
using NavigatorExample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NavigatorTests
{
    // The example program's window, shown as a user sees it
    static class Example
    {
        public static MainForm Show()
        {
            MainForm form = new MainForm();
            form.Show();
            // Lets the window handle the messages queued by showing it, so tests start from a
            // window with no pending messages.
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. A missing name throws at the index, and a control of
            // another type throws at the cast.
            return (T)parent.Controls.Find(name, true)[0];
        }

        // The editor that holds a form's active control
        public static BaseEdit ActiveEditor(uc_NavItemForm form)
        {
            // The focused control can sit inside an editor, so the walk goes up to the nearest
            // BaseEdit, or null when there is none.
            Control control = form.ActiveControl;
            while (control != null && !(control is BaseEdit)) control = control.Parent;
            return control as BaseEdit;
        }

        // Raises a control's protected On… event as a mouse or keyboard would
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The overload is chosen by the runtime type of e. When no such method exists, Invoke
            // is called on null and throws.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        // Removes the settings files that item forms of the assembly saved
        public static void DeleteSettings(string assemblyName)
        {
            string root = Application.LocalUserAppDataPath + "\\" + assemblyName;
            // Matches every entry in the user's data folder whose name starts with the assembly
            // name, files and folders alike.
            foreach (string entry in Directory.GetFileSystemEntries(Path.GetDirectoryName(root), Path.GetFileName(root) + "*"))
                if (Directory.Exists(entry)) Directory.Delete(entry, true);
                else File.Delete(entry);
        }
    }
}
