/*
 * Provides a base for forms that dock to fill their container and can hold nested forms of the
 * same type. InitializeForm must run first: it wires grid, tree list and button-editor events,
 * stores the navigator, parent form, DataManager, WDP and data-changed handler, and then collects
 * FormHandlers and NavItemForms, which most other methods walk. Each nested form is initialized
 * recursively with this form as its parent. When data is read, or focus moves in a grid or tree
 * list, the focused row is cached in the view's or tree's Tag and overridable hooks run. Undo and
 * validation failures are traced back to the control that shows the affected attribute, link or
 * object. The IsFree flag, set down the nested tree by FreeForm, stops reads, lookups and focus
 * tracking.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Kernel;
using Kernel.Data;
using Kernel.Edit;
using Kernel.Description;
using Kernel.Action;
using HandlersLibrary;
using HandlersLibrary.DevExp;
using DataModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using Attribute = Kernel.Description.Attribute;

namespace Navigator
{
    public partial class uc_NavItemForm : CustomForm
    {
        /// <summary>
        /// Stored by InitializeForm and handed unchanged to every nested form through
        /// GetFormHandlers; no other code here reads it.
        /// </summary>
        public WDP WDP;
        // Признак освобождения формы
        private bool IsFree = false;

        /// <summary>
        /// The tag properties are compared with Equals against a navigator button's Tag, so a
        /// button's Tag must hold exactly this text for its behaviour to apply. The key properties
        /// name images in the navigator's ImageList, where each image is added at most once per
        /// key.
        /// </summary>
        public static string tagRowMoveUp { get { return "RowMoveUp"; } }
        public static string keyRowMoveUp { get { return "keyRowMoveUp"; } }
        public static string tagRowMoveDown { get { return "RowMoveDown"; } }
        public static string keyRowMoveDown { get { return "keyRowMoveDown"; } }
        public static string tagRowAutoHeight { get { return "RowAutoHeight"; } }
        public static string keyRowAutoHeight { get { return "keyRowAutoHeight"; } }
        /// <summary>
        /// Has no matching tag: it names the second image of the auto-height button, which
        /// GridEmbeddedNavigator_UpdateCustomButtons selects while row auto height is on.
        /// </summary>
        public static string keyDefaultRowHeight { get { return "keyDefaultRowHeight"; } }

        /// <summary>
        /// Hint texts for the auto-height button. RowAutoHeight is shown while auto height is off,
        /// because a click would turn it on; DefaultRowHeight is shown while it is on.
        /// </summary>
        public static string RowAutoHeight { get { return "Row auto height"; } }
        public static string DefaultRowHeight { get { return "Default row height"; } }

        /// <summary>
        /// The clear-grouping button is made visible only while the view has at least one grouped
        /// column, and its hint is set on every button update.
        /// </summary>
        public static string tagClearGrouping { get { return "ClearGrouping"; } }
        public static string keyClearGrouping { get { return "keyClearGrouping"; } }
        public static string ClearGrouping { get { return "Clear Grouping"; } }

        /// <summary>
        /// The group-by-box button toggles the GridView group panel; its hint switches between the
        /// show and hide texts according to OptionsView.ShowGroupPanel.
        /// </summary>
        public static string tagGroupByBox { get { return "GroupByBox"; } }
        public static string keyGroupByBox { get { return "keyGroupByBox"; } }
        public static string ShowGroupByBox { get { return "Show Group By Box"; } }
        public static string HideGroupByBox { get { return "Hide Group By Box"; } }

        /// <summary>
        /// The copy button has no image key: it only receives a hint, and its clicks take the same
        /// path as the navigator's Append and Remove buttons.
        /// </summary>
        public static string tagCreateCopyRow { get { return "CreateCopyRow"; } }
        public static string CreateCopyRow { get { return "Create a copy of the object"; } }

        /// <summary>
        /// The representative-office button gets its image, hint and image index at initialization,
        /// and is visible only while the focused grid row is a DMObject.
        /// </summary>
        public static string tagShowRepresentativeOfficesObject { get { return "Show_RepresentativeOffices_Object"; } }
        public static string keyShowRepresentativeOfficesObject { get { return "keyShowRepresentativeOfficesObject"; } }
        public static string ShowRepresentativeOfficesObject { get { return "Show representative office object"; } }
        
        /// <summary>
        /// Both are set by InitializeForm. ParentNavItemForm is null for a top-level form; walking
        /// its chain upward gives the folder names of the settings path.
        /// </summary>
        private uc_Navigator ParentNavigator;
        private uc_NavItemForm ParentNavItemForm;
        /// <summary>
        /// Every action that opens another window through ExecuteStaticMethodOfType first removes
        /// this handler from DataManager.DataChanged and adds it back in its finally block, so
        /// DataChanged raised while the called method runs does not reach it. When it is null,
        /// neither step happens.
        /// </summary>
        protected DataChangedEventHandler Eh_DataChanged;

        /// <summary>
        /// Grids are checked before tree lists, then the hook runs. Each check compares the focused
        /// row with the one cached in the control's Tag, so only controls whose focus really moved
        /// call their focus-changed hooks.
        /// </summary>
        protected override void AfterReadObject()
        {
            if (!IsFree)
            {
                // Обновление формы
                UpdateFormGrids();
                UpdateFormTreeList();
                // Обрабатываем после чтения данных
                DoAfterReadObject();
            }
        }
        /// <summary>
        /// Empty by default; derived forms override it to act once grids and tree lists have been
        /// re-checked after a read.
        /// </summary>
        protected virtual void DoAfterReadObject() {}
        // Поиск места редактирования объекта данных
        public override bool FindModificationPlace(CustomModification aModification)
        {
            // Reports every modification as having a place on this form without searching any
            // control.
            return true;
        }
        // Изменение данных показывает только неосвобожденная форма
        protected override void ReadModification(CustomModification aModification)
        {
            if (!IsFree)
                base.ReadModification(aModification);
        }
        // Получение информации об объекте данных
        public override object GetFunctionValue(string aCode, DMObject aObject)
        {
            // A freed form answers null for every code; otherwise DoGetFunctionValue answers, and
            // its default also returns null.
            if (!IsFree)
                return DoGetFunctionValue(aCode, aObject);
            return null;
        }
        protected virtual object DoGetFunctionValue(string aCode, DMObject aObject)
        {
            return null;
        }
        /// <summary>
        /// The derived hook gets the first chance to supply the component's object. It must set
        /// handled to true for its result, even null, to be used; otherwise the base lookup runs. A
        /// freed form skips the hook entirely.
        /// </summary>
        protected override DMObject GetCustomComponentObject(Component aComponent)
        {
            if (!IsFree)
            {
                bool handled = false;
                DMObject customObject = DoGetCustomComponentObject(aComponent, ref handled);
                // handled stays false unless an override sets it, so the default
                // DoGetCustomComponentObject always falls through to the base lookup.
                if (!handled) return base.GetCustomComponentObject(aComponent);
                return customObject;
            }
            return base.GetCustomComponentObject(aComponent);
        }
        // Получение объекта для компонента
        protected virtual DMObject DoGetCustomComponentObject(Component aComponent, ref bool handled)
        {
            return null;
        }

        /// <summary>
        /// Callers pair this with SetDefaultCursor in a finally block, so the cursor is restored
        /// even when the wrapped work throws.
        /// </summary>
        public void SetWaitCursor()
        {
            Cursor = Cursors.WaitCursor;
        }
        public void SetDefaultCursor()
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds the folder of this form's settings from control names, outermost parent first.
        /// Example: a form named Child nested in a form named Main, in an assembly whose module is
        /// Navigator.dll, gives LocalUserAppDataPath\Navigator\Main\Child. Because the path depends
        /// on Name, renaming a form or any parent moves its settings to a new folder.
        /// </summary>
        private string FormSettingDataPath
        {
            get
            {
                string formPath = Name;
                uc_NavItemForm nif = ParentNavItemForm;
                while (nif != null)
                {
                    // Each step puts the parent's name in front, so the loop ends with the
                    // top-level form's name first.
                    formPath = string.Format("{0}\\{1}", nif.Name, formPath);
                    nif = nif.ParentNavItemForm;
                }
                return string.Format("{0}\\{1}", AssemblySettingDataPath, formPath);
            }
        }
        /// <summary>
        /// Uses the manifest module name of the assembly that defines the runtime type, so a
        /// derived form in another assembly stores its settings under that assembly's folder.
        /// </summary>
        private string AssemblySettingDataPath
        {
            get
            {
                string assemblyName = Assembly.GetAssembly(GetType()).ManifestModule.Name;
                // Removes everything from the last dot on, but only when that dot is not the first
                // character. Example: Navigator.dll becomes Navigator, while a name that starts
                // with its only dot is kept whole.
                if (assemblyName.LastIndexOf(".") > 0)
                    assemblyName = assemblyName.Remove(assemblyName.LastIndexOf("."));
                return string.Format("{0}\\{1}", Application.LocalUserAppDataPath, assemblyName);
            }
        }
        
        /// <summary>
        /// Applies saved layouts to vertical grids and split containers found among FormHandlers,
        /// skipping grid controls, then recurses into nested forms. Before InitializeForm has
        /// filled the lists, it does nothing.
        /// </summary>
        public virtual void LoadSettings()
        {
            foreach (CustomHandler ch in FormHandlers)
            {
                if (!(ch.Control is DevExpress.XtraGrid.GridControl))
                {
                    if (ch.Control is DevExpress.XtraVerticalGrid.VGridControl)
                        LoadVerticalGridControlSettings(ch.Control as DevExpress.XtraVerticalGrid.VGridControl);
                    if (ch.Control is DevExpress.XtraEditors.SplitContainerControl)
                        LoadSplitContainerControlSettings(ch.Control as DevExpress.XtraEditors.SplitContainerControl);
                }
            }
            foreach (uc_NavItemForm uif in NavItemForms)
                uif.LoadSettings();
        }
        /// <summary>
        /// Mirrors LoadSettings. Every save first makes sure the folder chain exists and then
        /// overwrites that control's file.
        /// </summary>
        public virtual void SaveSettings()
        {
            foreach (CustomHandler ch in FormHandlers)
            {
                if (!(ch.Control is DevExpress.XtraGrid.GridControl))
                {
                    if (ch.Control is DevExpress.XtraVerticalGrid.VGridControl)
                        SaveVerticalGridControlSettings(ch.Control as DevExpress.XtraVerticalGrid.VGridControl);
                    if (ch.Control is DevExpress.XtraEditors.SplitContainerControl)
                        SaveSplitContainerControlSettings(ch.Control as DevExpress.XtraEditors.SplitContainerControl);
                }
            }
            foreach (uc_NavItemForm uif in NavItemForms)
                uif.SaveSettings();
        }
        /// <summary>
        /// Creates the settings folder one level at a time when it is missing. The list is built
        /// root first by inserting each parent at index 0. Example: Child inside Main gives [Main,
        /// Child], so the loop creates ...\Navigator\Main and then ...\Navigator\Main\Child,
        /// skipping any level that already exists.
        /// </summary>
        private void CreateFormSettingDataPath()
        {
            if (!Directory.Exists(FormSettingDataPath))
            {
                if (!Directory.Exists(AssemblySettingDataPath))
                    Directory.CreateDirectory(AssemblySettingDataPath);
                List<string> formPath = new List<string>() { Name };
                uc_NavItemForm nif = ParentNavItemForm;
                while (nif != null)
                {
                    formPath.Insert(0, nif.Name);
                    nif = nif.ParentNavItemForm;
                }
                string createDir = AssemblySettingDataPath;
                // Each pass appends the front name to createDir and removes it, so the loop ends
                // once every level has been handled.
                while (formPath.Count > 0)
                {
                    createDir = string.Format("{0}\\{1}", createDir, formPath[0]);
                    if (!Directory.Exists(createDir))
                        Directory.CreateDirectory(createDir);
                    formPath.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Reads a file named after the control's Name with an .xml extension from this form's
        /// folder. A missing file leaves the control unchanged. Deserialization errors reach the
        /// caller, and the stream is closed in either case. Controls on one form therefore need
        /// distinct names to keep separate files.
        /// </summary>
        private void LoadVerticalGridControlSettings(DevExpress.XtraVerticalGrid.VGridControl vgc)
        {
            if (File.Exists(string.Format(FormSettingDataPath + "\\{0}.xml", vgc.Name)))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(vgcSettings));
                FileStream stream = File.Open(string.Format(FormSettingDataPath + "\\{0}.xml", vgc.Name), FileMode.Open);
                try
                {
                    vgcSettings vgcs = deserializer.Deserialize(stream) as vgcSettings;
                    // A null result applies nothing, so both widths keep their current values.
                    if (vgcs != null)
                    {
                        vgc.RecordWidth = vgcs.RecordWidth;
                        vgc.RowHeaderWidth = vgcs.RowHeaderWidth;
                    }   
                }
                finally { stream.Close(); }
            }   
        }
        /// <summary>
        /// Only RecordWidth and RowHeaderWidth are saved. FileMode.Create replaces any earlier file
        /// of the same name.
        /// </summary>
        private void SaveVerticalGridControlSettings(DevExpress.XtraVerticalGrid.VGridControl vgc)
        {
            CreateFormSettingDataPath();
            XmlSerializer serializer = new XmlSerializer(typeof(vgcSettings));
            vgcSettings vgcs = new vgcSettings()
            {
                RecordWidth = vgc.RecordWidth, RowHeaderWidth = vgc.RowHeaderWidth
            };
            FileStream stream = File.Open(string.Format(FormSettingDataPath + "\\{0}.xml", vgc.Name), FileMode.Create);
            try { serializer.Serialize(stream, vgcs); }
            finally { stream.Close(); }
        }
        /// <summary>
        /// Same file naming and failure handling as the vertical grid load. Collapsed is assigned
        /// before SplitterPosition.
        /// </summary>
        private void LoadSplitContainerControlSettings(DevExpress.XtraEditors.SplitContainerControl scc)
        {
            if (File.Exists(string.Format(FormSettingDataPath + "\\{0}.xml", scc.Name)))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(sccSettings));
                FileStream stream = File.Open(string.Format(FormSettingDataPath + "\\{0}.xml", scc.Name), FileMode.Open);
                try
                {
                    sccSettings sccs = deserializer.Deserialize(stream) as sccSettings;
                    if (sccs != null)
                    {
                        scc.Collapsed = sccs.Collapsed;
                        scc.SplitterPosition = sccs.SplitterPosition;
                    }
                }
                finally { stream.Close(); }
            }
        }
        /// <summary>
        /// Saves the collapsed state and splitter position to the control's file, replacing any
        /// earlier contents.
        /// </summary>
        private void SaveSplitContainerControlSettings(DevExpress.XtraEditors.SplitContainerControl scc)
        {
            CreateFormSettingDataPath();
            XmlSerializer serializer = new XmlSerializer(typeof(sccSettings));
            sccSettings sccs = new sccSettings()
            {
                Collapsed = scc.Collapsed,
                SplitterPosition = scc.SplitterPosition
            };
            FileStream stream = File.Open(string.Format(FormSettingDataPath + "\\{0}.xml", scc.Name), FileMode.Create);
            try { serializer.Serialize(stream, sccs); }
            finally { stream.Close(); }
        }
        // Показать исключение
        public void ShowException(Exception E)
        {
            MessageBox.Show(E.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        // Сообщение с двумя кнопками ДА НЕТ
        public bool dlg_Question_YesNo(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        // Сообщение с тремя кнопками ДА НЕТ ОТМЕНА
        public DialogResult dlg_Question_YesNoCancel(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
        /// <summary>
        /// FreeCustomControls is called by FreeForm after IsFree is set. InitializeCustomControls
        /// is the last step of InitializeForm, so overrides can already use FormHandlers and
        /// NavItemForms.
        /// </summary>
        protected virtual void FreeCustomControls() { }
        protected virtual void InitializeCustomControls() { }
        // Обновление визуальных компонент
        public void UpdateFormControls(object sender, EventArgs e)
        {
            // Order: this form's handler controls, then the derived hook, then each nested form
            // with the same sender and arguments.
            UpdateFormHandlers();
            UpdateCustomControls(sender, e);
            foreach (uc_NavItemForm uif in NavItemForms)
                uif.UpdateFormControls(sender, e);
        }
        protected virtual void UpdateCustomControls(object sender, EventArgs e) { }
        // Установка фокуса ввода на елемент
        protected void FocusControl(Control control)
        {
            // The hook runs before ActiveControl is assigned, so an override can first make the
            // target control reachable, for example by switching the page that holds it.
            BeforeFocusControl(control);
            ActiveControl = control;
        }
        // Поиск объекта в грид компонентах
        private void FindDataObjectInFormGrids(DMObject mObject)
        {
            // Focuses the first grid whose relationship is DependentOwner with Entity_2 of the
            // object's entity, and which the derived filter accepts for the whole object, marked
            // by an empty code. It stops at the first such grid even when the row is not found
            // there. With no match, nothing happens.
            foreach (CustomHandler ch in FormHandlers)
            {
                if (ch is hGridControl && ch.Descriptor is RelationShip)
                {
                    RelationShip rs = ch.Descriptor as RelationShip;
                    if (rs.RoleType == eRoleType.DependentOwner && rs.Entity_2.Code == mObject.Descriptor.Code)
                        if (IsApplyedModificationForHandler(ch, mObject, ""))
		                {
                            FocusControl(ch.Control);
                            FocusObjectInGrid(ch.Control as GridControl, mObject);
                            return;
                        }
                }
            }
        }
        // Обработчик события до установки фокуса ввода на елемент. Как правило необходимо для точной установки елемента, который хотим сделать активным
        protected virtual void BeforeFocusControl(Control control) { }
        // Поиск места изменения атрибута
        private bool FindAttrChangedPlace(DMObject mObject, string attrCode)
        {
            // Checks handlers in order and focuses the first fit. A plain editor fits when it is
            // bound to an attribute of the same entity code and attribute code. A DependentOwner
            // grid fits when it has an editable column for that attribute and the object, or one
            // of its owners, belongs to the relationship's Entity_2. Returns true on the first fit
            // and false when none fits.
            foreach (CustomHandler ch in FormHandlers)
            {
                if (ch is dxEdit || ch is hDateTimeEdit)
                {
                    if (!(ch.Descriptor is Attribute))
                        continue;
                    Attribute attribute = ch.Descriptor as Attribute;
                    if (attribute.Entity.Code == mObject.Descriptor.Code && attribute.Code == attrCode)
                        if (IsApplyedModificationForHandler(ch, mObject, attrCode))
		                {
                            FocusControl(ch.Control);
                            return true;
                        }
                }
                else if (ch is hGridControl && ch.Descriptor is RelationShip)
                {
                    RelationShip rs = ch.Descriptor as RelationShip;
                    if (rs.RoleType == eRoleType.DependentOwner)
                    {
                        GridControl gc = ch.Control as GridControl;
                        GridColumn attrColumn = FindAttrInGrid(gc, mObject, attrCode);
                        // The row to show may be an owner of the changed object: the owner chain
                        // is walked up to the object of the grid's entity.
                        DMObject rootObject = FindParentObjectByEntity(rs.Entity_2, mObject);
                        if (rootObject != null && attrColumn != null)
                            if (IsApplyedModificationForHandler(ch, mObject, attrCode))
                            {
    		                    FocusModificationPlaceInGrid(gc, rootObject, attrColumn);
		                        return true;
                            }
                    }
                }
            }
            return false;
        }
        // Поиск места изменения связи
        private void FindLinkChangedPlace(DMObject mObject, string linkCode)
        {
            // Same search as FindAttrChangedPlace, for links. A lookup or combo box fits when its
            // Owner relationship has the link's code and Entity_2 of the object's entity. A
            // DependentOwner grid fits when it has an editable link column and an owner of the
            // grid's entity.
            foreach (CustomHandler ch in FormHandlers)
            {
                if ((ch is hLookUpEdit || ch is hComboBoxEdit))
                {
                    if (!(ch.Descriptor is RelationShip) || (ch.Descriptor as RelationShip).RoleType != eRoleType.Owner)
                        continue;
                    RelationShip relationShip = ch.Descriptor as RelationShip;
                    if (relationShip.Entity_2.Code == mObject.Descriptor.Code && relationShip.Code == linkCode)
                        if (IsApplyedModificationForHandler(ch, mObject, linkCode))
		                {

                            FocusControl(ch.Control);
                            return;
                        }
                }
                else if (ch is hGridControl && ch.Descriptor is RelationShip)
                {
                    RelationShip rs = ch.Descriptor as RelationShip;
                    if (rs.RoleType == eRoleType.DependentOwner)
                    {
                        GridControl gc = ch.Control as GridControl;
                        GridColumn linkColumn = FindLinkInGrid(gc, mObject, linkCode);
                        DMObject rootObject = FindParentObjectByEntity(rs.Entity_2, mObject);
                        if (rootObject != null && linkColumn != null)
                            if (IsApplyedModificationForHandler(ch, mObject, linkCode))
                            {
    		                    FocusModificationPlaceInGrid(gc, rootObject, linkColumn);
		                        return;
                            }
                    }
                }
            }
        }
        // Сделать видимым и активным столбец в гриде
        protected void FocusColumnInGrid(GridControl gc, GridColumn focusedColumn)
        {
            // A column with GroupIndex 0 or more is ungrouped first, so it can take focus as an
            // ordinary column; it is then made visible.
            if (focusedColumn.GroupIndex >= 0)
                focusedColumn.UnGroup();
            (gc.MainView as ColumnView).FocusedColumn = focusedColumn;
            focusedColumn.Visible = true;
        }
        // Установка фокуса в грид компонентах
        protected bool FocusObjectInGrid(GridControl gc, DMObject focusedObject)
        {
            // The hook runs even for a null object. The object's Index is used as its position in
            // the data source, and RefreshData first makes the view match the current list.
            // Returns false for a null object, a negative index, or a row that is still missing
            // after the filter has been cleared.
            BeforeFocusObjectInGrid(gc, focusedObject);
            if (focusedObject == null || focusedObject.Index < 0)
                return false;
            ColumnView cw = gc.MainView as ColumnView;
            cw.RefreshData();
            int rh = cw.GetRowHandle(focusedObject.Index);
            // Example: an object at Index 5 hidden by the active filter gives InvalidRowHandle;
            // the filter is cleared, and the second lookup returns the row's real handle.
            if (rh == GridControl.InvalidRowHandle && !(cw.ActiveFilter.IsEmpty))
            {
                // Если мы находимся в режиме фильтра и искомый объект не найден, то сбросим фильтр и продолжим поиск
                cw.ActiveFilter.Clear();
                // Заново получим иднтификатор
                rh = cw.GetRowHandle(focusedObject.Index);
            }
            // Если объект не найден, то выходим
            if (rh == GridControl.InvalidRowHandle)
                return false;
            cw.FocusedRowHandle = rh;
            // A GridView scrolls the focused row into view; a LayoutView sets VisibleRecordIndex
            // to the focused row handle.
            if (cw is GridView)
                (cw as GridView).MakeRowVisible(cw.FocusedRowHandle, false);
            if (cw is LayoutView)
                (cw as LayoutView).VisibleRecordIndex = cw.FocusedRowHandle;
            return true;
        }
        // Найти объект, родитель которого является наследником указанного типа
        private DMObject FindParentObjectByEntity(Entity entity, DMObject dmObject)
        {
            // Compares entity codes only, going up the Owner chain. Example: an object of entity B
            // owned by an object of entity A, searched for A, returns the owner. Returns null when
            // the chain ends with no match.
            if (entity.Code == dmObject.Descriptor.Code)
                return dmObject;
            if (dmObject.Owner != null)
                return FindParentObjectByEntity(entity, dmObject.Owner);
            return null;
        }
        protected virtual void BeforeFocusObjectInGrid(GridControl gc, DMObject focusedObject) { }
        // Поиск атрибута в грид компонентах
        protected GridColumn FindAttrInGrid(GridControl gc, DMObject srcObject, string codeAttr)
        {
            // ParseName reads a descriptor from the column's Name into d. Only Attribute columns
            // of the same entity code and attribute code that allow editing count, so a read-only
            // column gives null. The first matching column wins.
            object d = null;
            foreach (GridColumn gcol in (gc.MainView as ColumnView).Columns)
                if (CustomHandler.ParseName(DataManager.DataModel, gcol.Name, ref d) == eHandlerType.Attribute)
                    if ((d as Attribute).Entity.Code == srcObject.Descriptor.Code && (d as Attribute).Code == codeAttr)
                        if (gcol.OptionsColumn.AllowEdit)
	                    {
                            return gcol;
                        }
            return null;
        }
        // Поиск связи в грид компонентах
        protected GridColumn FindLinkInGrid(GridControl gc, DMObject srcObject, string codeLink)
        {
            // Same as FindAttrInGrid for link columns: the relationship must have the given code
            // and Entity_2 of the object's entity, and the column must allow editing.
            object d = null;
            foreach (GridColumn gcol in (gc.MainView as ColumnView).Columns)
                if (CustomHandler.ParseName(DataManager.DataModel, gcol.Name, ref d) == eHandlerType.Link)
                    if ((d as RelationShip).Entity_2.Code == srcObject.Descriptor.Code && (d as RelationShip).Code == codeLink)
                        if (gcol.OptionsColumn.AllowEdit)
	                    {
                            return gcol;
                        }
            return null;
        }
        // Показать объект и фокус на колонку грид компонентах
        protected void FocusModificationPlaceInGrid(GridControl gc, DMObject focusedObject, GridColumn focusedColumn)
        {
            // The row is focused before the column, and the grid gets input focus last, so the
            // grid opens on the wanted cell.
            FocusObjectInGrid(gc, focusedObject);
            FocusColumnInGrid(gc, focusedColumn);
            FocusControl(gc);
        }
        // Информация для отмены модификации
        public virtual object GetUndoInfo(CustomModification modification)
        {
            // Default undo data is null; overrides return whatever their ApplyUndoInfo needs to
            // reverse the modification.
            return null;
        }
        // Отменить модификацию
        public void UndoModification(CustomModification modification, object undoInfo)
        {
            // Получим информацию о модификации
            string mCode = "";
            // The object and code are read before ApplyUndoInfo runs, and the same values go to
            // both the place search and the after-undo hook. Only ValueChanged and LinkChanged
            // supply a descriptor code; other modifications leave it empty.
            DMObject mObject = modification.Object;
            if (modification is ValueChanged)
                mCode = (modification as ValueChanged).Desciptor.Code;
            if (modification is LinkChanged)
                mCode = (modification as LinkChanged).Desciptor.Code;
            // Отменяем изменения
            ApplyUndoInfo(modification, undoInfo);
            // Показываем место изменения
            ShowModificationPlace(modification, mObject, mCode);
            // Обрабатываем происшедшее событие
            AfterUndoModification(modification, mObject, mCode);
        }
        // Информация для отмены модификации
        protected virtual void ApplyUndoInfo(CustomModification modification, object undoInfo) { }
        // Показать место модификации
        private void ShowModificationPlace(CustomModification modification, DMObject mObject, string mCode)
        {
            // Nothing happens when the modification has no object. The derived search comes first;
            // if it returns false, the modification type chooses the default search. Types other
            // than value, link, creation and deletion are ignored.
            if (mObject != null)
                if (!DoShowModificationPlace(modification, mObject, mCode))
	            {
                    // Если стандартный поиск завершился неудачей
                    if (modification is ValueChanged)
                        FindAttrChangedPlace(mObject, mCode);
                    else
                    {
                        if (modification is LinkChanged)
                            FindLinkChangedPlace(mObject, mCode);
                        else
                            if (modification is ObjectCreated || modification is ObjectDeleted)
                                FindDataObjectInFormGrids(mObject);
                    }
                }
        }
        // Определить необходимо ли для этого компонента выполнить данную модификацию
        protected virtual bool IsApplyedModificationForHandler(CustomHandler ch, DMObject mObject, string mCode)
        {
            // Accepts every handler by default; overrides can stop a control from being chosen as
            // the place of a modification or error.
            return true;
        }
        // Обработчик события после отмены модификации
        protected virtual void AfterUndoModification(CustomModification modification, DMObject mObject, string mCode) { }
        // Собственная реализация поиска места модификации
        protected virtual bool DoShowModificationPlace(CustomModification modification, DMObject mObject, string mCode)
        {
            // Returning false hands the search to the default lookup by modification type.
            return false;
        }
        // Проверка данных формы
        protected virtual void CheckData() { }
        // Получение кода по информации об исключении
        private string GetExceptionCode(Exception checkException)
        {
            // Link errors give the link descriptor's code, null-value errors give their own Code,
            // and any other exception or null gives an empty string.
            if (checkException != null)
            {
                if (checkException is DMLinkException)
                    return (checkException as DMLinkException).Link.Descriptor.Code;
                if (checkException is ObjectValueIsNullException)
                    return (checkException as ObjectValueIsNullException).Code;
            }
            return "";
        }
        /// <summary>
        /// Runs CheckData, the derived validation. Any exception is caught, the control it concerns
        /// is focused when one can be found, and the exception is returned through checkException
        /// with false. No message is shown here, so the caller decides how to report it. Returns
        /// true with null when CheckData completes.
        /// </summary>
        public bool IsDataCorrect(out Exception checkException)
        {
            try
            {
                CheckData();
            }
            catch (Exception E)
            {
                ShowExceptionPlace(E, GetExceptionObject(E), GetExceptionCode(E));
                checkException = E;
                return false;
            }
            checkException = null;
            return true;
        }
        // Получение объекта по информации об исключении
        private DMObject GetExceptionObject(Exception checkException)
        {
            // Link errors point at the owner of the link, null-value errors at their object. Any
            // other exception gives null, and ShowExceptionPlace then does nothing.
            if (checkException != null)
            {
                if (checkException is DMLinkException)
                    return (checkException as DMLinkException).Link.Owner;
                if (checkException is ObjectValueIsNullException)
                    return (checkException as ObjectValueIsNullException).Object;
            }
            return null;
        }
        /// <summary>
        /// Throws the kinds of exception that GetExceptionObject and GetExceptionCode understand,
        /// so a CheckData override that uses these helpers lets IsDataCorrect focus the faulty
        /// field.
        /// </summary>
        protected void Raise_ObjectValueIsNullException(DMObject dmObject, string code)
        {
            throw new ObjectValueIsNullException(dmObject, code);
        }
        protected void Raise_DMLinkMandatoryException(DMObject dmObject, RelationShip rs, DMLink link)
        {
            // The message is built from a resource format with the relationship's Name and the
            // object's ToString, and the link travels with the exception so its owner and code can
            // be found.
            throw new DMLinkException(String.Format(Resource.err_fmt_RelationShipIsMandatory, rs.Name, dmObject.ToString()), link);
        }
        // Показать место исключения
        private void ShowExceptionPlace(Exception checkException, DMObject eObject, string eCode)
        {
            // When the derived search returns false, link errors search link editors and grid link
            // columns, and null-value errors search attribute editors and grid columns.
            if (eObject != null)
	            if (!DoShowExceptionPlace(checkException, eObject, eCode))
	            {
		            // Если стандартный поиск завершился неудачей
		            if (checkException is DMLinkException)
			            FindLinkChangedPlace(eObject, eCode);
		            else
			            if (checkException is ObjectValueIsNullException)
				            FindAttrChangedPlace(eObject, eCode);
                }
        }
        // Собственная реализация поиска места исключения
        protected virtual bool DoShowExceptionPlace(Exception checkException, DMObject eObject, string eCode)
        {
            return false;
        }
        // Создать копию объекта для грид компонента
        private DMObject DoCreateCopyRow(GridControl gc)
        {
            // Copies the focused row by running CloneObjectAction through DataManager. On success
            // it returns the Last item of the DMObjectList behind the view's HandlerBindingSource.
            // Returns null when no DMObject is focused or the action reports failure.
            DMObject result = (gc.MainView as ColumnView).GetFocusedRow() as DMObject;
            if (result != null)
	            if (CustomAction.Execute(typeof(CloneObjectAction), DataManager, result, false))
                    return ((((gc.MainView as ColumnView).DataSource as HandlerBindingSource).DataSource) as DMObjectList).Last;
            return null;
        }
        // Удалить объект из грид компонента
        protected virtual void DoDeleteRow(GridControl gc)
        {
            (gc.MainView as ColumnView).DeleteRow((gc.MainView as ColumnView).FocusedRowHandle);
        }
        // Добавить объект в грид компонент
        protected virtual DMObject DoAddNewRow(GridControl gc)
        {
            // The view's DataSource must be a HandlerBindingSource wrapping a DMObjectList. New()
            // creates the object, and the caller then focuses it.
            DMObjectList Result = ((gc.MainView as ColumnView).DataSource as HandlerBindingSource).DataSource as DMObjectList;
            return Result.New();
        }
        // Обработать нажатие на кнопку добавления, удаления, создания копии для грид компонентов
        private bool CallSafe_AppendCopyRemoveButtonClick(GridControl gc, NavigatorButtonClickEventArgs e)
        {
            // Handles only Append, Remove and the copy button; any other button leaves e.Handled
            // unchanged and returns it. FocusedRowChanged is detached while the list changes, so
            // focus moves caused by adding or deleting do not each run UpdateGrid. UpdateGrid is
            // then called once, and the handler is attached again in finally.
            ColumnView cw = gc.MainView as ColumnView;
            if (e.Button.ButtonType == NavigatorButtonType.Append || e.Button.ButtonType == NavigatorButtonType.Remove ||
                (e.Button is NavigatorCustomButton && e.Button.Tag != null && e.Button.Tag.Equals(tagCreateCopyRow)))
            {
                SetWaitCursor();
                try
                {
                    // Отменим реакцию на перемещение по объектам
                    cw.FocusedRowChanged -= Grid_FocusedRowChanged;
                    try
                    {
                        DMObject focusedObject = null;
                        // Видоизменяем модель данных
                        if (e.Button.ButtonType == NavigatorButtonType.Append)
                            focusedObject = DoAddNewRow(gc);
                        else
                            if (e.Button.ButtonType == NavigatorButtonType.Remove)
                                DoDeleteRow(gc);
                        else
                            if (e.Button is NavigatorCustomButton && e.Button.Tag != null && e.Button.Tag.Equals(tagCreateCopyRow))
                            focusedObject = DoCreateCopyRow(gc);
                        // Указываем активный объект
                        if (focusedObject != null)
                            FocusObjectInGrid(gc, focusedObject);
                        // Обновляем данные в компонентах
                        UpdateGrid(gc);
                    }
                    finally
                    {
                        // Set even when the change fails, so the navigator does not also run its
                        // own Append or Remove.
                        e.Handled = true;
                        // Включим реакцию
                        cw.FocusedRowChanged += Grid_FocusedRowChanged;
                    }
                }
                catch (Exception E)
                {
                    ShowException(E);
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
            return e.Handled;
        }
        // Обновление грид компонентов
        private void UpdateFormGrids()
        {
            // Runs the focus check on the grid of every hGridControl handler; each grid whose
            // focused row differs from its cached row fires DoGridFocusedRowChanged.
            foreach (CustomHandler ch in FormHandlers)
                if (ch is hGridControl)
                    CheckGridFocusedRowChanged(ch.Control as GridControl);
        }
        // Обновление грид компонента
        private void UpdateGrid(GridControl gc)
        {
            // A focus change in one grid re-checks every grid and tree list, so any control whose
            // focus moved as a result also fires its hook. The repetition stops because each check
            // caches the current row, and a second check on the same row returns false.
            if (CheckGridFocusedRowChanged(gc))
	        {
                UpdateFormGrids();
                UpdateFormTreeList();
            }
        }
        // Потеря фокуса
        private void Grid_Leave(object sender, EventArgs e)
        {
            // Closes the in-place editor of the main view when focus leaves the grid, so no cell
            // edit is left open.
            if (sender is GridControl)
	            ((sender as GridControl).MainView as ColumnView).CloseEditor();
        }
        // Проверка изменения активной колонки
        private bool CheckGridFocusedRowChanged(GridControl gc)
        {
            // The main view's Tag holds the last focused row, compared by reference. Example: row
            // A is cached and the user moves to B; Tag becomes B, the hook runs and true is
            // returned, and a second call returns false. A freed form always returns false.
            if (!IsFree && (gc.MainView as ColumnView).GetFocusedRow() != (gc.MainView as ColumnView).Tag)
	        {
                gc.MainView.Tag = (gc.MainView as ColumnView).GetFocusedRow();
                DoGridFocusedRowChanged(gc);
                return true;
            }
            return false;
        }
        // Обработчик события изменения активной колонки
        protected virtual void DoGridFocusedRowChanged(GridControl gc)
        {
        }
        // Обработчик события выбора активного представления
        private void Grid_FocusedViewChanged(object sender, ViewFocusEventArgs e)
        {
            if (e.View != null)
	        {
                // Clearing the cached row makes the next check treat the view's focus as changed,
                // and MoveFirst then focuses its first row.
                e.View.Tag = null;
                if (e.View is ColumnView)
                    (e.View as ColumnView).MoveFirst();
            }
        }
        // Обработчик события смены строки грид компонента
        private void Grid_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The sender is the view; its GridControl is re-checked with the wait cursor shown
            // until the update ends.
            if (sender is ColumnView)
	        {
                SetWaitCursor();
                try
                {
                    UpdateGrid(((sender as ColumnView).GridControl));
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }
        // Обработчик события перерисовки кнопок
        private void GridEmbeddedNavigator_UpdateCustomButtons(ControlNavigator sender)
        {
            // Refreshes the custom buttons from the current state of the grid's main view.
            // Auto-height and group-box buttons are shown for a GridView and hidden for a
            // LayoutView. The clear-grouping button is visible only while some column is grouped.
            // The copy button is enabled, and the representative-office button visible, only while
            // the focused row is a DMObject.
            GridControl gc = sender != null && sender.NavigatableControl != null? sender.NavigatableControl as GridControl: null;
            ColumnView view = gc != null && gc.MainView != null ? gc.MainView as ColumnView : null;
            if (sender != null && sender.Buttons != null && sender.Buttons.CustomButtons != null)
                foreach (NavigatorCustomButton button in sender.Buttons.CustomButtons)
                {
                    // Кнопка для установки максимальной высоты строки
                    if (button.Tag != null && button.Tag.Equals(tagRowAutoHeight))
                    {
                        if (view is GridView)
                        {
                            button.Visible = GridEmbeddedNavigator_VisibleRowAutoHeightButton(view);
                            // Example: with auto height off, the hint is the auto-height text and
                            // the image is keyRowAutoHeight; with it on, the hint and image switch
                            // to the default-height pair.
                            button.Hint = (!(view as GridView).OptionsView.RowAutoHeight) ? RowAutoHeight : DefaultRowHeight;
                            button.ImageIndex = (!(view as GridView).OptionsView.RowAutoHeight) ?
                                (sender.Buttons.ImageList as ImageList).Images.IndexOfKey(keyRowAutoHeight) : 
                                (sender.Buttons.ImageList as ImageList).Images.IndexOfKey(keyDefaultRowHeight);
                        }
                        else
                            if (view is LayoutView)
                                button.Visible = false;
                    }
                    if (button.Tag != null && button.Tag.Equals(tagGroupByBox))
                    {
                        if (view is GridView)
                        {
                            button.Visible = true;
                            button.Hint = (view as GridView).OptionsView.ShowGroupPanel ? HideGroupByBox : ShowGroupByBox;
                        }
                        else
                            if (view is LayoutView)
                                button.Visible = false;
                    }
                    if (button.Tag != null && button.Tag.Equals(tagClearGrouping))
                    {
                        button.Hint = ClearGrouping;
                        button.Visible = view.GroupCount > 0;
                    }
                    if (button.Tag != null && button.Tag.Equals(tagCreateCopyRow))
                        button.Enabled = view.GetFocusedRow() is DMObject;
                    if (button.Tag != null && button.Tag.Equals(tagShowRepresentativeOfficesObject))
                        button.Visible = view.GetFocusedRow() is DMObject;
                }
        }
        // Обработчик события неициализации кнопок
        private void GridEmbeddedNavigator_InitializeCustomButtons(ControlNavigator sender)
        {
            // Every navigator gets the click handler, even one with no custom buttons. When custom
            // buttons exist and the navigator's ImageList is not an ImageList, a new 32-bit, 16 by
            // 16 list replaces it. Each image is added only if its key is missing, so running this
            // again adds no duplicates.
            sender.ButtonClick += new NavigatorButtonClickEventHandler(GridEmbeddedNavigator_ButtonClick);
            if (sender.Buttons.CustomButtons.Count > 0)
            {
                ImageList il;
                if (!(sender.Buttons.ImageList is ImageList))
                {
                    il = new ImageList();
                    sender.Buttons.ImageList = il;
                    il.ColorDepth = ColorDepth.Depth32Bit;
                    il.ImageSize = new System.Drawing.Size(16, 16);
                }
                else
                    il = sender.Buttons.ImageList as ImageList;

                foreach (NavigatorCustomButton button in sender.Buttons.CustomButtons)
                {
                    if (button.Tag != null && button.Tag.Equals(tagRowMoveUp))
                    {
                        if (!il.Images.ContainsKey(keyRowMoveUp))
                            il.Images.Add(keyRowMoveUp, Properties.Resources.gc_cbi_RowMoveUp);
                        button.ImageIndex = il.Images.IndexOfKey(keyRowMoveUp);
                    }
                    if (button.Tag != null && button.Tag.Equals(tagRowMoveDown))
                    {
                        if (!il.Images.ContainsKey(keyRowMoveDown))
                            il.Images.Add(keyRowMoveDown, Properties.Resources.gc_cbi_RowMoveDown);
                        button.ImageIndex = il.Images.IndexOfKey(keyRowMoveDown);
                    }
                    if (button.Tag != null && button.Tag.Equals(tagRowAutoHeight))
                    {
                        if (!il.Images.ContainsKey(keyRowAutoHeight))
                            il.Images.Add(keyRowAutoHeight, Properties.Resources.gc_cbi_RowAutoHeight);
                        // The auto-height button gets both images but no ImageIndex here;
                        // GridEmbeddedNavigator_UpdateCustomButtons picks one from the current
                        // setting.
                        if (!il.Images.ContainsKey(keyDefaultRowHeight))
                            il.Images.Add(keyDefaultRowHeight, Properties.Resources.gc_cbi_DefaultRowHeight);
                    }
                    if (button.Tag != null && button.Tag.Equals(tagGroupByBox))
                    {
                        if (!il.Images.ContainsKey(keyGroupByBox))
                            il.Images.Add(keyGroupByBox, Properties.Resources.gc_cbi_GroupByBox);
                        button.ImageIndex = il.Images.IndexOfKey(keyGroupByBox);
                    }
                    if (button.Tag != null && button.Tag.Equals(tagClearGrouping))
                    {
                        if (!il.Images.ContainsKey(keyClearGrouping))
                            il.Images.Add(keyClearGrouping, Properties.Resources.gc_cbi_ClearGrouping);
                        button.ImageIndex = il.Images.IndexOfKey(keyClearGrouping);
                    }
                    if (button.Tag != null && button.Tag.Equals(tagCreateCopyRow))
                        button.Hint = CreateCopyRow;
                    if (button.Tag != null && button.Tag.Equals(tagShowRepresentativeOfficesObject))
                    {
                        if (!il.Images.ContainsKey(keyShowRepresentativeOfficesObject))
                            il.Images.Add(keyShowRepresentativeOfficesObject, Properties.Resources.be_cbi_RepresentativeOffices);
                        button.Hint = ShowRepresentativeOfficesObject;
                        button.ImageIndex = il.Images.IndexOfKey(keyShowRepresentativeOfficesObject);
                    }
                }
            }
        }
        // Функция определения видимости кнопки установки максимальной высоты строки
        private bool GridEmbeddedNavigator_VisibleRowAutoHeightButton(ColumnView columnView)
        {
            // The first column with a memo or picture editor decides: its Visible value is
            // returned and later such columns are not checked. Example: a hidden memo column
            // before a visible picture column gives false. With no such column, the result is
            // false.
            foreach (GridColumn gColumn in columnView.Columns)
                if (gColumn.ColumnEdit != null && (gColumn.ColumnEdit is RepositoryItemMemoEdit || gColumn.ColumnEdit is RepositoryItemPictureEdit))
                    return gColumn.Visible;
            return false;
        }
        // Обработка события поступления команды Навигатору
        private void GridEmbeddedNavigator_ButtonClick(object sender, NavigatorButtonClickEventArgs e)
        {
            // Append, Remove and copy clicks go through the wait-cursor path that changes the
            // data; other custom buttons only change the view or open a window.
            GridControl gc = (sender as ControlNavigator).NavigatableControl as GridControl;
            ColumnView cw = gc != null ? gc.MainView as ColumnView : null;
            if (cw != null && e != null && e.Button != null)
            {
                if (e.Button.ButtonType == NavigatorButtonType.Append || e.Button.ButtonType == NavigatorButtonType.Remove ||
                (e.Button is NavigatorCustomButton && e.Button.Tag != null && e.Button.Tag.Equals(tagCreateCopyRow)))
                    CallSafe_AppendCopyRemoveButtonClick(gc, e);
                else
                    if (e.Button is NavigatorCustomButton)
                        GridEmbeddedNavigator_CustomButtonClick(cw, e);
            }
        }
        private void GridEmbeddedNavigator_CustomButtonClick(ColumnView cw, NavigatorButtonClickEventArgs e)
        {
            // Acts only on a GridView, so custom button clicks in a LayoutView leave e.Handled
            // unchanged. Each matching tag toggles or clears a view option, or opens the
            // representative-office window, and marks the click handled.
            NavigatorCustomButton button = e.Button as NavigatorCustomButton;
            if (button != null && cw is GridView)
	        {
                // Кнопка для установки максимальной высоты строки
                if (button.Tag != null && button.Tag.Equals(tagRowAutoHeight))
                {
                    (cw as GridView).OptionsView.RowAutoHeight = !(cw as GridView).OptionsView.RowAutoHeight;
                    e.Handled = true;
                }
                if (button.Tag != null && button.Tag.Equals(tagGroupByBox))
                {
                    (cw as GridView).OptionsView.ShowGroupPanel = !(cw as GridView).OptionsView.ShowGroupPanel;
                    e.Handled = true;
                }
                if (button.Tag != null && button.Tag.Equals(tagClearGrouping))
                {
                    (cw as GridView).ClearGrouping();
                    e.Handled = true;
                }
                if (button.Tag != null && button.Tag.Equals(tagShowRepresentativeOfficesObject))
                {
                    // The view is passed as sender, so the window is opened for the view's focused
                    // row.
                    Show_RepresentativeOffices_Object(cw);
                    e.Handled = true;
                }
            }
        }
        // Обновление дерево компонентов
        private void UpdateFormTreeList()
        {
            // Runs the focus check on the tree of every hTreeList handler.
            foreach (CustomHandler ch in FormHandlers)
                if (ch is hTreeList)
                    CheckTreeListFocusedNodeChanged(ch.Control as TreeList);
        }
        // Обновление дерево компонента
        private void UpdateTreeList(TreeList tl)
        {
            // Same cascade as UpdateGrid: a focus change in this tree re-checks every grid and
            // tree list until no cached row differs.
            if (CheckTreeListFocusedNodeChanged(tl))
	        {
                UpdateFormGrids();
                UpdateFormTreeList();
            }
        }
        // Потеря фокуса
        private void TreeList_Leave(object sender, EventArgs e)
        {
            // Closes the tree's in-place editor when focus leaves it.
            if (sender is TreeList)
	            (sender as TreeList).CloseEditor();
        }
        // Проверка изменения активной строки
        private bool CheckTreeListFocusedNodeChanged(TreeList tl)
        {
            // Tag caches the focused DMObject. A change is counted when a node gains or loses
            // focus, or when the focused node's Id differs from the cached object's Index.
            // Example: cached Index 2 and focused node Id 3 give a change.
            if (!IsFree)
                if (tl.FocusedNode == null && tl.Tag is DMObject || tl.FocusedNode != null && !(tl.Tag is DMObject) ||
                    tl.FocusedNode != null && tl.Tag is DMObject && tl.FocusedNode.Id != ((tl.Tag as DMObject).Index))
                {
                    // The node Id is used as the position in the bound DMObjectList; with no
                    // focused node, the cache is cleared.
                    if (tl.FocusedNode != null)
                        tl.Tag = ((tl.DataSource as TreeListBindingSource).DataSource as DMObjectList)[tl.FocusedNode.Id];
                    else
                        tl.Tag = null;
                    DoTreeListFocusedNodeChanged(tl);
                    return true;
                }
            return false;
        }
        // Обработчик события изменения активной строки
        protected virtual void DoTreeListFocusedNodeChanged(TreeList tl) {}
        // Обработчик события смены строки дерева компонента
        private void TreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Shows the wait cursor while the tree and any cascading updates are re-checked.
            if (sender is TreeList)
	        {
                SetWaitCursor();
                try
                {
                    UpdateTreeList((sender as TreeList));
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }
        // Запустить процесс
        public void ExcetuteProcess(string fileName)
        {
            // With Process.Start on a FileName, a document, URL or mailto address opens in the
            // program the system associates with it. Any failure is shown in a message box instead
            // of being thrown.
            SetWaitCursor();
            try
            {
                Process process = new Process() { StartInfo = { FileName = fileName, WindowStyle = ProcessWindowStyle.Normal } };
                process.Start();
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                SetDefaultCursor();
            }
        }
        // Вызвать используемый по умолчанию Интернет обозреватель
        public void CallDefaultWebBrowser(string url)
        {
            if (!url.Contains("http://") & !url.Contains("https://"))
                url = String.Format("http://{0}", url);
            ExcetuteProcess(url);
        }
        // Вызвать используемый по умолчанию почтовый клиент
        public void CallDefaultMailAgent(string eMail)
        {
            // Example: a value of name@host is opened as mailto:name@host.
            ExcetuteProcess(String.Format("mailto:{0}", eMail));
        }
        // Открыть окно Ссылки для указанного объекта
        private void Show_References_Object(object sender)
        {
            // Acts only when the sender is an editor whose value is a DMObject; the object's
            // runtime type is passed as the category, together with the object. Any error is
            // shown, and the handler and cursor are restored.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                if (sender is BaseEdit && (sender as BaseEdit).EditValue is DMObject)
                {
                    DMObject mObject = (sender as BaseEdit).EditValue as DMObject;
                    ExecuteStaticMethodOfType("fReferences", "Execute", new object[] { DataManager, mObject.GetType(), mObject });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }
        // Выполнение редактирования Ссылок
        private void Execute_Editing_References(object sender)
        {
            // The derived hook can set handled to take over the action. Otherwise a category type
            // and an object are worked out from the sender and passed to the references window.
            // The category may stay null, for example for an attribute column inside a grid.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                bool handled = false;
                // Обработать нужно ли вызывать редактирование Ссылок
                DoExecuteReferences(sender, ref handled);
                if (!handled)
                {
                    // Инициализация параметров вызова
                    Type category = null;
                    DMObject focusedObject = null;
                    // Определение категории, которая будет редактироваться
                    if (sender is Control)
                        if (!((sender as Control).Parent is GridControl))
                        {
                            // Outside a grid, the control's handler decides: an attribute gives
                            // its entity's type, an Owner relationship gives Entity_1, and a
                            // DependentOwner relationship gives Entity_2.
                            CustomHandler ch = GetHandler(sender as Control);
                            if (ch != null && ch.Descriptor is Attribute)
                                category = (ch.Descriptor as Attribute).Entity.RealisationType;
                            else
                                if (ch != null && ch.Descriptor is RelationShip)
                                {
                                    RelationShip rs = ch.Descriptor as RelationShip;
                                    if (rs.RoleType == eRoleType.Owner)
                                        category = rs.Entity_1.RealisationType;
                                    if (rs.RoleType == eRoleType.DependentOwner)
                                        category = rs.Entity_2.RealisationType;
                                }
                        }
                        else
                        {
                            // Inside a grid, the editor's Tag must be the repository item; the
                            // column using that item is found, and only a link column gives a
                            // category, Entity_1 of its relationship.
                            if (((sender as Control).Tag is RepositoryItemButtonEdit))
                            {
                                GridColumn column = null;
                                RepositoryItemButtonEdit rie = (sender as Control).Tag as RepositoryItemButtonEdit;
                                foreach (GridColumn gColumn in (((sender as Control).Parent as GridControl).MainView as ColumnView).Columns)
                                    if (gColumn.ColumnEdit == rie)
                                    {
                                        column = gColumn;
                                        break;
                                    }
                                if (column != null)
                                {
                                    object di = null;
                                    if (CustomHandler.ParseName(DataManager.DataModel, column.Name, ref di) == eHandlerType.Link)
                                        category = (di as RelationShip).Entity_1.RealisationType;
                                }
                            }
                        }
                    // Определение объекта который будет редактироваться
                    if (sender is BaseEdit)
                        focusedObject = (sender as BaseEdit).EditValue as DMObject;
                    // Выполняем редактирование ссылок
                    ExecuteStaticMethodOfType("fReferences", "Execute", new object[] { DataManager, category, focusedObject });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }

        // Выполнение редактирования Единиц и систем измерений
        private void Execute_Editing_UnitSystems(object sender)
        {
            // The edited object is the sender's value only when it is a UnitSystem; any other
            // value gives null.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                bool handled = false;
                // Обработать нужно ли вызывать редактирование
                DoExecuteUnitSystems(sender, ref handled);
                if (!handled)
                {
                    // Инициализация параметров вызова
                    UnitSystem focusedObject = null;
                    // Определение объекта, который будет редактироваться
                    if (sender is BaseEdit)
                        focusedObject = (sender as BaseEdit).EditValue as UnitSystem;
                    // Выполняем редактирование
                    ExecuteStaticMethodOfType("fUnitSystems", "Execute", new object[] { DataManager, focusedObject });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }

        // Выполнение редактирования Единиц измерения
        private void Execute_Editing_MeasureUnits(object sender)
        {
            // The measure-units window is always opened with two null arguments after DataManager,
            // unless the hook sets handled.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                bool handled = false;
                // Обработать нужно ли вызывать редактирование
                DoExecuteMeasureUnits(sender, ref handled);
                if (!handled)
                {
                    // Выполняем редактирование
                    ExecuteStaticMethodOfType("fMeasureUnits", "Execute", new object[] { DataManager, null, null });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }
        // Выполнение редактирования Данных контрактов на поставку продукции
        private void Execute_Editing_ContractData(object sender)
        {
            // Does nothing unless GetExecuteContractDataInfo, empty by default, fills contract.
            // Before opening the window from a grid cell, CloseEditor saves and closes the cell's
            // editor.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                // Инициализация параметров вызова
                Type category = null;
                DMObject price = null;
                Contract contract = null;
                // Получить информацию для выполнения действия
                GetExecuteContractDataInfo(sender, ref contract, ref category, ref price);
                // Выполняем редактирование Данных контракта
                if (contract != null)
                {
                    // При необходимости закроем редактируемое поле
                    if (sender is ButtonEdit && ((sender as ButtonEdit).Parent is GridControl))
                        ((sender as ButtonEdit).Parent as GridControl).FocusedView.CloseEditor();
                    // Arguments are passed in the order DataManager, contract, category, price;
                    // category and price may stay null.
                    ExecuteStaticMethodOfType("fContractData", "Execute", new object[] { DataManager, contract, category, price });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }
        // Выполнение добавления цены на продукт в контракт
        private void Execute_AddProductPriceToContract(object sender)
        {
            // Needs both contract and product from GetAddProductPriceToContractInfo, whose default
            // fills nothing; package may stay null.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                // Инициализация параметров вызова
                Product product = null;
                Contract contract = null;
                ProductPackage package = null;
                // Получить информацию для выполнения действия
                GetAddProductPriceToContractInfo(sender, ref contract, ref product, ref package);
                // Выполнение добавления цены на продукт в контракт
                if (contract != null && product != null)
                {
                    // При необходимости закроем редактируемое поле
                    if (sender is ButtonEdit && ((sender as ButtonEdit).Parent is GridControl))
                        ((sender as ButtonEdit).Parent as GridControl).FocusedView.CloseEditor();
                    ExecuteStaticMethodOfType("fContractData", "AddProductPrice", new object[] { DataManager, contract, product, package });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }
        // Обновление кнопок у текстового поля
        private void Update_ButtonEditor(IComponent component)
        {
        }
        // Инициализация кнопок у текстового поля
        private void Initialize_ButtonEditor(IComponent component)
        {
            // Если компонент текстовое поле для редактирования
            EditorButtonCollection buttons = null;
            // A standalone ButtonEdit is subscribed each time. A repository item uses its Tag as a
            // marker: it is subscribed only while Tag is null, then Tag is set to 0, so an item
            // shared by several columns or met again is subscribed once. Button images are chosen
            // by Tag text, which must match the texts Editor_ButtonClick compares.
            if (component is ButtonEdit)
            {
                buttons = (component as ButtonEdit).Properties.Buttons;
                (component as ButtonEdit).ButtonClick += new ButtonPressedEventHandler(Editor_ButtonClick);
            }
            // Если компонент текстовое поле для редактирования грид компонента
            if (component is RepositoryItemButtonEdit && (component as RepositoryItemButtonEdit).Tag == null)
            {
                buttons = (component as RepositoryItemButtonEdit).Buttons;
                (component as RepositoryItemButtonEdit).ButtonClick += new ButtonPressedEventHandler(Editor_ButtonClick);
                (component as RepositoryItemButtonEdit).Tag = 0;
            }
            // Buttons without a Tag, or with a tag not listed below, keep their own images.
            if (buttons != null)
                foreach (EditorButton eb in buttons)
                {
                    // Инициализация кнопки для вызова почтового клиента по умолчанию
                    if (eb.Tag != null && eb.Tag.Equals("Call_MailAgent"))
                        eb.Image = Properties.Resources.be_cbi_CallMailAgent.ToBitmap();
                    // Инициализация кнопки для вызова веб обозревателя по умолчанию
                    if (eb.Tag != null && eb.Tag.Equals("Call_WebBrowser"))
                        eb.Image = Properties.Resources.be_cbi_CallWebBrowser.ToBitmap();
                    // Инициализация кнопки для редактирования Ссылок
                    if (eb.Tag != null && eb.Tag.Equals("Execute_References"))
                        eb.Image = Properties.Resources.be_cbi_References.ToBitmap();
                    // Инициализация кнопки для редактирования Единиц и систем измерений
                    if (eb.Tag != null && eb.Tag.Equals("Execute_UnitSystems"))
                        eb.Image = Properties.Resources.be_cbi_UnitSystems.ToBitmap();
                    // Инициализация кнопки для редактирования Единиц измерения
                    if (eb.Tag != null && eb.Tag.Equals("Execute_MeasureUnits"))
                        eb.Image = Properties.Resources.be_cbi_MeasureUnits.ToBitmap();
                    // Инициализация кнопки для редактирования Данных контрактов на поставку продукции
                    if (eb.Tag != null && eb.Tag.Equals("Execute_ContractData"))
                        eb.Image = Properties.Resources.be_cbi_ContractData.ToBitmap();
                    // Инициализация кнопки для добавления цены на продукт в контракт на поставку продукции
                    if (eb.Tag != null && eb.Tag.Equals("AddProductPriceToContract"))
                        eb.Image = Properties.Resources.be_cbi_AddContractData.ToBitmap();
                    // Инициализация кнопки для редактирования Представительств
                    if (eb.Tag != null && eb.Tag.Equals("Execute_RepresentativeOffices"))
                        eb.Image = Properties.Resources.be_cbi_RepresentativeOffices.ToBitmap();
                    // Инициализация кнопки для редактирования объекта в Ссылках
                    if (eb.Tag != null && eb.Tag.Equals("Show_References_Object"))
                        eb.Image = Properties.Resources.be_cbi_References.ToBitmap();
                    // Инициализация кнопки для редактирования Представительства
                    if (eb.Tag != null && eb.Tag.Equals("Show_RepresentativeOffices_Object"))
                        eb.Image = Properties.Resources.be_cbi_RepresentativeOffices.ToBitmap();
                }
        }
        // Выполнение вызова почтового клиента по умолчанию
        private void Execute_Call_DefaultMailAgent(object sender)
        {
            // The value is trimmed; a null or blank value does nothing, and a sender that is not a
            // ButtonEdit is ignored.
            SetWaitCursor();
            try
            {
                if (sender is ButtonEdit)
                {
                    string email = (sender as ButtonEdit).EditValue != null ? (sender as ButtonEdit).EditValue.ToString().Trim() : "";
                    if (email.Length > 0)
                        CallDefaultMailAgent(email);
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                SetDefaultCursor();
            }
        }
        // Выполнение вызова веб обозревателя по умолчанию
        private void Execute_Call_DefaultWebBrowser(object sender)
        {
            SetWaitCursor();
            try
            {
                if (sender is ButtonEdit)
                {
                    string url = (sender as ButtonEdit).EditValue != null ? (sender as ButtonEdit).EditValue.ToString().Trim() : "";
                    if (url.Length > 0)
                        CallDefaultWebBrowser(url);
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                SetDefaultCursor();
            }
        }
        // Открыть окно Представительства для указанного объекта
        private void Show_RepresentativeOffices_Object(object sender)
        {
            // Reads the object from the focused row when the sender is a view, or from the
            // editor's value when it is an editor. The window is opened even with no object, with
            // a null type and object.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                DMObject mObject = null;
                if (sender is ColumnView)
                    mObject = (sender as ColumnView).GetFocusedRow() as DMObject;
                else
                if (sender is BaseEdit)
                    mObject = (sender as BaseEdit).EditValue as DMObject;

                // Passing the object's runtime type as the category lets the window show the
                // object's own kind.
                ExecuteStaticMethodOfType("fRepresentativeOffices", "Execute", new object[] { DataManager, mObject != null ? mObject.GetType() : null, mObject });
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }
        // Выполнение редактирования Представительств
        private void Execute_Editing_RepresentativeOffices(object sender)
        {
            // Unless the hook sets handled, opens the representative-office window with null
            // category and object.
            SetWaitCursor();
            if (Eh_DataChanged != null)
                DataManager.DataChanged -= Eh_DataChanged;
            try
            {
                bool handled = false;
                // Обработать нужно ли вызывать редактирование
                DoExecuteRepresentativeOffices(sender, ref handled);
                if (!handled)
                {
                    // Выполнение редактирования
                    ExecuteStaticMethodOfType("fRepresentativeOffices", "Execute", new object[] { DataManager, null, null });
                }
            }
            catch (Exception E)
            {
                ShowException(E);
            }
            finally
            {
                if (Eh_DataChanged != null)
                    DataManager.DataChanged += Eh_DataChanged;
                SetDefaultCursor();
            }
        }

        // Обработчик события происходящего при нажатии на кнопку в текстовом поле
        private void Editor_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Each known tag is compared in turn; a button without a Tag, or with an unknown one,
            // does nothing.
            if (e.Button.Tag != null)
            {
                // Вызов почтового клиента по умолчанию
                if (e.Button.Tag.Equals("Call_MailAgent"))
                    Execute_Call_DefaultMailAgent(sender);
                // Вызов веб обозревателя по умолчанию
                if (e.Button.Tag.Equals("Call_WebBrowser"))
                    Execute_Call_DefaultWebBrowser(sender);
                if (e.Button.Tag.Equals("Execute_References"))
                    Execute_Editing_References(sender);
                if (e.Button.Tag.Equals("Execute_UnitSystems"))
                    Execute_Editing_UnitSystems(sender);
                if (e.Button.Tag.Equals("Execute_MeasureUnits"))
                    Execute_Editing_MeasureUnits(sender);
                if (e.Button.Tag.Equals("Execute_ContractData"))
                    Execute_Editing_ContractData(sender);
                if (e.Button.Tag.Equals("AddProductPriceToContract"))
                    Execute_AddProductPriceToContract(sender);
                if (e.Button.Tag.Equals("Execute_RepresentativeOffices"))
                    Execute_Editing_RepresentativeOffices(sender);
                if (e.Button.Tag.Equals("Show_References_Object"))
                    Show_References_Object(sender);
                if (e.Button.Tag.Equals("Show_RepresentativeOffices_Object"))
                    Show_RepresentativeOffices_Object(sender);
            }
        }
        // Обработчик события выполнения редактирования Ссылок
        protected virtual void DoExecuteReferences(object sender, ref bool handled)
        {
            // Leaving handled false keeps the default action; an override sets it to true to
            // replace it.
            handled = false;
        }
        // Обработчик события выполнения редактирования Единиц и систем измерений
        protected virtual void DoExecuteUnitSystems(object sender, ref bool handled)
        {
            handled = false;
        }
        // Обработчик события выполнения редактирования Единиц измерения
        protected virtual void DoExecuteMeasureUnits(object sender, ref bool handled)
        {
            handled = false;
        }
        // Обработчик события выполнения редактирования Представительств
        protected virtual void DoExecuteRepresentativeOffices(object sender, ref bool handled)
        {
            handled = false;
        }
        
        // Выполнить статический метод, принадлежащий типу(классу)
        private void ExecuteStaticMethodOfType(string typeName, string methodName, object[] methodParams)
        {
            // Searches every loaded assembly, in the order the domain returns them, for a type
            // whose simple name matches, ignoring namespaces. In that type it takes the first
            // public static method with the given name, whatever its parameters. If a type of that
            // name lacks the method, the search goes on with later types. When nothing is found,
            // the call is skipped without an error.
            MethodInfo mInfo = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in a.GetTypes())
                    if (t.Name.Equals(typeName))
                    {
                        foreach (MethodInfo mi in t.GetMethods(BindingFlags.Static | BindingFlags.Public))
                            if (mi.Name.Equals(methodName))
                            {
                                mInfo = mi;
                                // The inner break leaves the method loop; the two checks after it
                                // then leave the type loop and the assembly loop.
                                break;
                            }
                        if (mInfo != null)
                            break;
                    }
                if (mInfo != null)
                    break;
            }
            if (mInfo != null)
                mInfo.Invoke(null, methodParams);
        }

        /// <summary>
        /// Leaves contract, category and price unchanged, so the callers' nulls remain and the
        /// contract action does nothing unless an override fills them.
        /// </summary>
        protected virtual void GetExecuteContractDataInfo(object sender, ref Contract contract, ref Type category, ref DMObject price)
        {

        }
        /// <summary>
        /// Leaves contract, product and package unchanged, so the add-price action does nothing
        /// unless an override fills at least contract and product.
        /// </summary>
        protected virtual void GetAddProductPriceToContractInfo(object sender, ref Contract contract, ref Product product, ref ProductPackage package)
        {

        }
        // Закрыть активный редактор
        public void CloseActiveEditor()
        {
            // Clearing ActiveControl makes the current editor lose focus, which runs leave
            // handlers such as Grid_Leave that close editors. Focus then goes to the nearest
            // GridControl parent, or failing that a BaseEdit parent, so a cell editor is not
            // focused again. Without either parent, the old control gets focus back.
            if (ActiveControl != null)
            {
                Control oldActiveControl = ActiveControl;
                ActiveControl = null;
                Control inGrid = HasControlParentByType(oldActiveControl, typeof(GridControl));
                // Example: a text box inside a grid cell has the GridControl as its parent, so the
                // grid takes focus.
                inGrid = inGrid != null ? inGrid : HasControlParentByType(oldActiveControl, typeof(BaseEdit));
                if (inGrid != null)
                    ActiveControl = inGrid;
                else
                    ActiveControl = oldActiveControl;
            }
        }
        // Проверить является ли указанный тип родителем одного из родителей указанного контрола
        private Control HasControlParentByType(Control sourceControl, Type targetType)
        {
            // Walks up the parents and returns the nearest one whose runtime type is exactly
            // targetType; a derived type does not count, and null means none.
            if (sourceControl.Parent != null)
            {
                if (sourceControl.Parent.GetType().Equals(targetType))
                    return sourceControl.Parent;
                return HasControlParentByType(sourceControl.Parent, targetType);
            }
            return null;
        }

        /// <summary>
        /// The derived hook comes first; when it returns false and the object is not null, the grid
        /// search is used. focusedCategory reaches only the hook.
        /// </summary>
        public void SetFocusedObject(Type focusedCategory, DMObject focusedObject)
        {
            if (!DoSetFocusedObject(focusedCategory, focusedObject))
                if (focusedObject != null)
                    FindDataObjectInFormGrids(focusedObject);
        }
        protected virtual bool DoSetFocusedObject(Type focusedCategory, DMObject focusedObject)
        {
            return false;
        }

        /// <summary>
        /// IsFree is set before custom cleanup, so the checks that test it stop at once; the flag
        /// is then set on each nested form, depth first. Nothing here clears it again.
        /// </summary>
        public void FreeForm()
        {
            IsFree = true;
            FreeCustomControls();
            foreach (uc_NavItemForm uif in NavItemForms)
                uif.FreeForm();
        }
        /// <summary>
        /// Refreshes the navigator buttons of each grid and calls Update_ButtonEditor, currently
        /// empty, for button editors and each column's editor. Nested forms are then updated the
        /// same way.
        /// </summary>
        private void UpdateFormHandlers()
        {
            foreach (CustomHandler ch in FormHandlers)
            {
                if (ch.Control is ButtonEdit)
                    Update_ButtonEditor(ch.Control);
                else
                    if (ch is hGridControl)
                    {
                        GridControl gc = ch.Control as GridControl;
                        GridEmbeddedNavigator_UpdateCustomButtons(gc.EmbeddedNavigator);
                        foreach (BaseView bw in gc.ViewCollection)
                            if (bw is ColumnView)
                                foreach (GridColumn gcol in (bw as ColumnView).Columns)
                                    Update_ButtonEditor(gcol.ColumnEdit);
                    }
            }
            foreach (uc_NavItemForm uif in NavItemForms)
                uif.UpdateFormHandlers();
        }
        /// <summary>
        /// Walks child controls recursively. ButtonEdit, GridControl and TreeList are wired and not
        /// entered further, and nested forms are skipped because their own InitializeForm wires
        /// them. Grids get FocusedViewChanged only when they hold views, and every column view in
        /// ViewCollection gets FocusedRowChanged and its columns' editor buttons.
        /// </summary>
        private void AssignEvents(Control control)
        {
            foreach (Control innerControl in control.Controls)
            {
                if (innerControl is ButtonEdit)
                    Initialize_ButtonEditor(innerControl);
                else
                    if (innerControl is GridControl)
                    {
                        GridControl gc = innerControl as GridControl;
                        gc.Leave += new EventHandler(Grid_Leave);
                        // Присоединим кнопки
                        GridEmbeddedNavigator_InitializeCustomButtons(gc.EmbeddedNavigator);
                        if (gc.ViewCollection.Count > 0)
                            gc.FocusedViewChanged += new ViewFocusEventHandler(Grid_FocusedViewChanged);
                        foreach (BaseView bw in gc.ViewCollection)
                            if (bw is ColumnView)
                            {
                                (bw as ColumnView).FocusedRowChanged += new FocusedRowChangedEventHandler(Grid_FocusedRowChanged);
                                foreach (GridColumn gcol in (bw as ColumnView).Columns)
                                    Initialize_ButtonEditor(gcol.ColumnEdit);
                            }
                    }
                else
                    if (innerControl is TreeList)
                    {
                        (innerControl as TreeList).Leave += new EventHandler(TreeList_Leave);
                        (innerControl as TreeList).FocusedNodeChanged += new FocusedNodeChangedEventHandler(TreeList_FocusedNodeChanged);
                    }
                else
                    if (!(innerControl is uc_NavItemForm))
                        AssignEvents(innerControl);
            }
        }

        /// <summary>
        /// Depth first, each control that GetHandler maps to a handler is added, and its children
        /// are scanned as well. A nested form is added to NavItemForms and initialized with this
        /// form as parent and a null object; its own contents are left to that call.
        /// </summary>
        private void GetFormHandlers(Control control)
        {
            foreach (Control innerControl in control.Controls)
            {
                if (!(innerControl is uc_NavItemForm))
	            {
                    CustomHandler ch = GetHandler(innerControl);
                    if (ch != null)
                        FormHandlers.Add(ch);
                    GetFormHandlers(innerControl);
                }
                else
                {
                    // The nested form receives this form's navigator, DataManager, WDP and
                    // data-changed handler, so these must be set before GetFormHandlers runs.
                    NavItemForms.Add(innerControl as uc_NavItemForm);
                    (innerControl as uc_NavItemForm).InitializeForm(ParentNavigator, this, DataManager, WDP, Eh_DataChanged, null);
                }
            }
        }

        /// <summary>
        /// Assigns the form's data object; overrides may do more when an object is set from
        /// outside.
        /// </summary>
        public virtual void SetCustomFormObject(DMObject dmObject)
        {
            Object = dmObject;
        }

        /// <summary>
        /// Filled only by GetFormHandlers during InitializeForm; both lists are empty before that,
        /// and methods that walk them then do nothing.
        /// </summary>
        List<CustomHandler> FormHandlers = new List<CustomHandler>();
        List<uc_NavItemForm> NavItemForms = new List<uc_NavItemForm>();
        /// <summary>
        /// The order matters: events are wired first; DataManager, WDP and Eh_DataChanged are set
        /// before GetFormHandlers, because nested forms are initialized with them;
        /// InitializeCustomControls runs last, when handlers and nested forms exist. Nested forms
        /// get a null dmObject.
        /// </summary>
        public void InitializeForm(uc_Navigator pN, uc_NavItemForm pF, DataManager dm, WDP wdp, DataChangedEventHandler eh_DataChanged, DMObject dmObject)
        {
            AssignEvents(this);
            WDP = wdp;
            ParentNavItemForm = pF;
            DataManager = dm;
            ParentNavigator = pN;
            ActivateForm();
            Object = dmObject;
            Eh_DataChanged = eh_DataChanged;
            GetFormHandlers(this);
            Dock = DockStyle.Fill;
            InitializeCustomControls();
        }

        /// <summary>
        /// Only builds the designer layout; the form is not usable until InitializeForm has run.
        /// </summary>
        public uc_NavItemForm()
        {
            InitializeComponent();
        }
    }
}
