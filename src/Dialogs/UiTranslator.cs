/*
 * Translates Windows Forms UI text through OrtakDil when OrtakDil.IngilizceMi is set, and adjusts
 * DataGridView behavior and some paint styles. Forms are found two ways: a thread-local Windows
 * CBT hook that sees each form as it activates, and a sweep of Application.OpenForms on every
 * Application.Idle. Each newly seen form is translated once with TranslateForm, then
 * AttachHandlers walks its control tree. It hooks ControlAdded, TextChanged, list Format and grid
 * CellFormatting events so that later content is translated as well. The reference-keyed sets and
 * weak tables make sure each form and control is handled once and that each formatting handler is
 * attached once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using QuadeLin.Ortak;
using System.Windows.Forms;

namespace Dialogs;

/// <summary>
/// Ortak form çeviri motoru. "English" iken tüm form, control, tooltip, ToolStrip/MenuStrip ve
/// DataGridView başlıkları Turkish → English çevrilir.
/// </summary>
internal static class UiTranslator
{
    /// <summary>
    /// Signature of a Win32 hook procedure, so HookCallback can be passed to SetWindowsHookEx.
    /// </summary>
    private delegate nint HookProc(int code, nint wParam, nint lParam);

    /// <summary>
    /// Lists and grids that already have a Format or CellFormatting handler, shared by
    /// HookListControl and HookCellFormatting. Reference equality keeps two controls apart even
    /// when Equals would match them.
    /// </summary>
    private static readonly HashSet<object> formattedControls = new HashSet<object>(ReferenceEqualityComparer.Instance);

    private static bool isInitialized = false;

    /// <summary>
    /// Forms and controls that AttachHandlers or the form-discovery paths have already processed.
    /// Each entry is removed in its Disposed handler.
    /// </summary>
    private static readonly HashSet<object> trackedControls = new HashSet<object>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// Per-thread re-entry guard. RetranslateText sets Text, which raises TextChanged again, and
    /// this flag stops that nested call.
    /// </summary>
    [ThreadStatic]
    private static bool isUpdatingText = false;

    /// <summary>
    /// WH_CBT hook type.
    /// </summary>
    private const int CbtHookId = 5;

    /// <summary>
    /// HCBT_ACTIVATE, the CBT code sent when a window is about to be activated; wParam is its
    /// handle.
    /// </summary>
    private const int ActivateCode = 5;

    /// <summary>
    /// Holds the delegate given to native code, so the garbage collector cannot reclaim it while
    /// the hook is installed.
    /// </summary>
    private static HookProc? hookProcedure;

    private static nint hookHandle = nint.Zero;

    /// <summary>
    /// Marks grids whose EditingControlShowing handler is attached. Entries do not keep a grid
    /// alive.
    /// </summary>
    private static readonly ConditionalWeakTable<DataGridView, object> colorHookedGrids = new ConditionalWeakTable<DataGridView, object>();

    /// <summary>
    /// Value of a static non-public Control field, taken from the first of two names that resolves,
    /// or null if neither does. EnablePaintBuffering uses it as a key into a control's
    /// EventHandlerList.
    /// </summary>
    private static readonly object? paintEventKey = (typeof(Control).GetField(global::GarbeRia.Resources.Messages.C(), BindingFlags.Static | BindingFlags.NonPublic) ?? typeof(Control).GetField(global::GarbeRia.Resources.Messages.c(), BindingFlags.Static | BindingFlags.NonPublic))?.GetValue(null);

    /// <summary>
    /// Non-public instance property of Component, read as the control's EventHandlerList.
    /// </summary>
    private static readonly PropertyInfo? eventsProperty = typeof(Component).GetProperty(global::GarbeRia.Resources.Messages.D(), BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Non-public Control method, invoked with a ControlStyles value and a bool.
    /// </summary>
    private static readonly MethodInfo? setStyleMethod = typeof(Control).GetMethod(global::GarbeRia.Resources.Messages.d(), BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Text each control had just after RetranslateText last set it, so an identical later
    /// TextChanged is skipped.
    /// </summary>
    private static readonly ConditionalWeakTable<Control, string> lastTranslatedTexts = new ConditionalWeakTable<Control, string>();

    [DllImport("user32.dll", SetLastError = true, EntryPoint = "SetWindowsHookEx")]
    private static extern nint SetWindowsHookEx(int idHook, HookProc callback, nint module, uint threadId);

    [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
    private static extern nint CallNextHookEx(nint hook, int code, nint wParam, nint lParam);

    [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
    private static extern uint GetCurrentThreadId();

    /// <summary>
    /// Separators and tool-strip text boxes are left unchanged. A combo box only gets a
    /// display-format hook, and only in DropDownList style. Any other item has its text and tooltip
    /// translated, and drop-down items are processed recursively.
    /// </summary>
    private static void TranslateToolStripItem(ToolStripItem item)
    {
        if (item is ToolStripSeparator || item is ToolStripTextBox)
        {
            return;
        }

        if (item is ToolStripComboBox toolStripComboBox)
        {
            if (toolStripComboBox.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                HookListControl(toolStripComboBox.ComboBox);
            }

            return;
        }

        // Goes through TranslateText, so a leading numeric prefix is kept as it is.
        item.Text = TranslateText(item.Text);
        if (!string.IsNullOrEmpty(item.ToolTipText))
        {
            item.ToolTipText = OrtakDil.C(item.ToolTipText);
        }

        if (item is ToolStripDropDownItem toolStripDropDownItem)
        {
            foreach (object dropDownItem in toolStripDropDownItem.DropDownItems)
            {
                TranslateToolStripItem((ToolStripItem)dropDownItem);
            }
        }
    }

    /// <summary>
    /// Does nothing unless English is active. The title goes through OrtakDil.C, then child
    /// controls and their context menus, then the main menu strip.
    /// </summary>
    public static void TranslateForm(Form form)
    {
        if (form == null || !OrtakDil.IngilizceMi)
        {
            return;
        }

        form.Text = OrtakDil.C(form.Text);
        TranslateChildren(form);
        if (form.MainMenuStrip != null)
        {
            TranslateToolStrip(form.MainMenuStrip);
        }
    }

    /// <summary>
    /// Translates the control itself and then its subtree. Used for controls added after their form
    /// was first processed.
    /// </summary>
    public static void TranslateControl(Control control)
    {
        if (control == null || !OrtakDil.IngilizceMi)
        {
            return;
        }

        TranslateSingleControl(control);
        TranslateChildren(control);
    }

    public static void TranslateToolStrip(ToolStrip toolStrip)
    {
        if (toolStrip == null || !OrtakDil.IngilizceMi)
        {
            return;
        }

        foreach (ToolStripItem item in toolStrip.Items)
        {
            TranslateToolStripItem(item);
        }
    }

    public static void TranslateToolTip(ToolTip toolTip, Control control)
    {
        if (toolTip == null || control == null || !OrtakDil.IngilizceMi)
        {
            return;
        }

        TranslateToolTipRecursive(toolTip, control);
    }

    /// <summary>
    /// Walks the whole subtree. A tooltip is set again only when the control already has non-empty
    /// tooltip text.
    /// </summary>
    private static void TranslateToolTipRecursive(ToolTip toolTip, Control control)
    {
        string? text = toolTip.GetToolTip(control);
        if (!string.IsNullOrEmpty(text))
        {
            toolTip.SetToolTip(control, OrtakDil.C(text));
        }

        foreach (Control child in control.Controls)
        {
            TranslateToolTipRecursive(toolTip, child);
        }
    }

    /// <summary>
    /// Runs only for a column that has literal Items and no DataSource. It replaces those items
    /// with a bound list of TranslationPair objects, where the first argument is the translated
    /// text and the second is the original. The display and value members are then set by name. A
    /// column that has already been converted is skipped by the DataSource check.
    /// </summary>
    public static void TranslateComboBoxColumn(DataGridViewComboBoxColumn column)
    {
        if (column == null || !OrtakDil.IngilizceMi || column.DataSource != null || column.Items.Count == 0)
        {
            return;
        }

        List<TranslationPair> list = new List<TranslationPair>();
        foreach (object item in column.Items)
        {
            string text = Convert.ToString(item) ?? string.Empty;
            list.Add(new TranslationPair(OrtakDil.C(text), text));
        }

        // Items must be cleared before DataSource is assigned, because a combo box column cannot
        // hold both.
        column.Items.Clear();
        column.DataSource = list;
        column.DisplayMember = global::GarbeRia.Resources.Messages.a();
        column.ValueMember = global::GarbeRia.Resources.Messages.B();
    }

    /// <summary>
    /// Depth-first over all descendants. Each parent's ContextMenuStrip is translated after its
    /// children.
    /// </summary>
    private static void TranslateChildren(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            TranslateSingleControl(control);
            TranslateChildren(control);
        }

        if (parent.ContextMenuStrip != null)
        {
            TranslateToolStrip(parent.ContextMenuStrip);
        }
    }

    /// <summary>
    /// Picks one translation per control kind and returns after the first match. Text-bearing
    /// controls use TranslateText, while grid and list headers and tree nodes use OrtakDil.C. Only
    /// DropDownList combo boxes get a Format hook. Editable text boxes are left unchanged.
    /// </summary>
    private static void TranslateSingleControl(Control control)
    {
        if (control is Label || control is Button || control is CheckBox || control is RadioButton || control is GroupBox)
        {
            control.Text = TranslateText(control.Text);
            return;
        }

        if (control is TabControl tabControl)
        {
            foreach (object tabPage in tabControl.TabPages)
            {
                TabPage page = (TabPage)tabPage;
                page.Text = TranslateText(page.Text);
            }

            return;
        }

        if (control is ComboBox comboBox)
        {
            if (comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                HookListControl(comboBox);
            }

            return;
        }

        if (control is ToolStrip toolStrip)
        {
            foreach (ToolStripItem item in toolStrip.Items)
            {
                TranslateToolStripItem(item);
            }

            return;
        }

        if (control is TreeView treeView)
        {
            TranslateNodes(treeView.Nodes);
            return;
        }

        if (control is DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.HeaderText = OrtakDil.C(column.HeaderText);
            }

            return;
        }

        if (control is ListView listView)
        {
            foreach (ColumnHeader header in listView.Columns)
            {
                header.Text = OrtakDil.C(header.Text);
            }

            return;
        }

        // The pattern matches only when ReadOnly is true and the text is non-empty.
        if (control is TextBox { ReadOnly: not false } textBox && textBox.Text.Length > 0)
        {
            textBox.Text = OrtakDil.Metin(textBox.Text);
        }
    }

    /// <summary>
    /// Returns an empty string for null or empty input. If the text starts with one or more digits
    /// followed by the separator string, the digits plus two more characters are kept and only the
    /// rest is translated. For example, with the separator at index 2, the first four characters
    /// stay and the text from index 4 on goes through OrtakDil.Metin.
    /// </summary>
    public static string TranslateText(string yazi)
    {
        if (string.IsNullOrEmpty(yazi))
        {
            return yazi ?? string.Empty;
        }

        int separatorIndex = yazi.IndexOf(global::GarbeRia.Resources.Messages.b(), StringComparison.Ordinal);
        // separatorIndex > 0 requires at least one digit before the separator, and All rejects any
        // prefix with a non-digit.
        if (separatorIndex > 0 && yazi.Substring(0, separatorIndex).All((char karakter) => char.IsDigit(karakter)))
        {
            return yazi.Substring(0, separatorIndex + 2) + OrtakDil.Metin(yazi[(separatorIndex + 2)..]);
        }

        return OrtakDil.Metin(yazi);
    }

    /// <summary>
    /// An empty Name is filled with the untranslated Text before translating, so Name keeps the
    /// original text for nodes that had none.
    /// </summary>
    private static void TranslateNodes(TreeNodeCollection nodes)
    {
        foreach (TreeNode item in nodes)
        {
            if (string.IsNullOrEmpty(item.Name))
            {
                item.Name = item.Text;
            }

            item.Text = OrtakDil.C(item.Text);
            TranslateNodes(item.Nodes);
        }
    }

    /// <summary>
    /// Attaches the Format handler at most once per control. Because the handler checks IngilizceMi
    /// each time it formats, displayed items follow the language active at that moment while the
    /// underlying values stay unchanged.
    /// </summary>
    private static void HookListControl(ListControl listControl)
    {
        if (!formattedControls.Add(listControl))
        {
            return;
        }

        listControl.FormattingEnabled = true;
        listControl.Format += delegate(object? _, ListControlConvertEventArgs args)
        {
            if (args.Value is string text && OrtakDil.IngilizceMi)
            {
                args.Value = OrtakDil.Metin(text);
            }
        };
        // Repaints so already-visible items are formatted with the new handler.
        listControl.Invalidate();
    }

    /// <summary>
    /// Idempotent. The Idle sweep is always registered, but the activation hook is only installed
    /// if English is active when this runs.
    /// </summary>
    public static void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        isInitialized = true;
        Application.Idle += delegate
        {
            HookOpenForms();
        };
        if (OrtakDil.IngilizceMi)
        {
            InstallHook();
        }
    }

    /// <summary>
    /// Windows only, and installs at most one hook. It is tied to the calling thread, so only forms
    /// activated on that thread are seen. On any exception the handle is reset to zero.
    /// </summary>
    private static void InstallHook()
    {
        if (!OperatingSystem.IsWindows() || hookHandle != IntPtr.Zero)
        {
            return;
        }

        try
        {
            hookProcedure = HookCallback;
            hookHandle = SetWindowsHookEx(CbtHookId, hookProcedure, IntPtr.Zero, GetCurrentThreadId());
        }
        catch
        {
            hookHandle = IntPtr.Zero;
        }
    }

    /// <summary>
    /// On activation of a form not yet tracked, the form is tracked, translated and wired up.
    /// Exceptions are swallowed, and every call passes on to CallNextHookEx so other hooks in the
    /// chain still run.
    /// </summary>
    private static nint HookCallback(int code, nint wParam, nint lParam)
    {
        if (code == ActivateCode)
        {
            try
            {
                Form? form = Control.FromHandle(wParam) as Form;
                if (form != null && !trackedControls.Contains(form))
                {
                    trackedControls.Add(form);
                    form.Disposed += delegate
                    {
                        trackedControls.Remove(form);
                    };
                    TranslateForm(form);
                    AttachHandlers(form);
                }
            }
            catch
            {
            }
        }

        return CallNextHookEx(hookHandle, code, wParam, lParam);
    }

    /// <summary>
    /// HashSet.Add returns false for forms already tracked, so each open form is processed once
    /// even though this runs on every idle.
    /// </summary>
    private static void HookOpenForms()
    {
        foreach (Form openForm in Application.OpenForms)
        {
            if (trackedControls.Add(openForm))
            {
                openForm.Disposed += delegate
                {
                    trackedControls.Remove(openForm);
                };
                TranslateForm(openForm);
                AttachHandlers(openForm);
            }
        }
    }

    /// <summary>
    /// Applies the rules now and again on every ReadOnlyChanged.
    /// </summary>
    private static void EnforceReadOnlyRules(DataGridView grid)
    {
        ApplyReadOnlyRules(grid);
        grid.ReadOnlyChanged += delegate
        {
            ApplyReadOnlyRules(grid);
        };
    }

    /// <summary>
    /// A read-only grid loses row adding and deleting. Setting ReadOnly back to false does not
    /// restore them.
    /// </summary>
    private static void ApplyReadOnlyRules(DataGridView grid)
    {
        if (!grid.ReadOnly)
        {
            return;
        }

        if (grid.AllowUserToDeleteRows)
        {
            grid.AllowUserToDeleteRows = false;
        }

        if (grid.AllowUserToAddRows)
        {
            grid.AllowUserToAddRows = false;
        }
    }

    /// <summary>
    /// Covers existing columns and any column added later.
    /// </summary>
    private static void DisableSorting(DataGridView grid)
    {
        foreach (object item in grid.Columns)
        {
            DisableAutomaticSort((DataGridViewColumn)item);
        }

        grid.ColumnAdded += delegate(object? _, DataGridViewColumnEventArgs args)
        {
            DisableAutomaticSort(args.Column);
        };
    }

    /// <summary>
    /// Attaches one EditingControlShowing handler per grid, recorded in colorHookedGrids. The
    /// editor's background is the current cell's inherited BackColor, then the grid default, then
    /// SystemColors.Window, skipping any empty or partly transparent color. The foreground is
    /// chosen so it differs from the background.
    /// </summary>
    private static void HookEditingColors(DataGridView grid)
    {
        if (colorHookedGrids.TryGetValue(grid, out var _))
        {
            return;
        }

        colorHookedGrids.Add(grid, new object());
        grid.EditingControlShowing += delegate(object? _, DataGridViewEditingControlShowingEventArgs args)
        {
            try
            {
                if (args.Control == null || args.CellStyle == null)
                {
                    return;
                }

                DataGridViewCellStyle? inheritedStyle = grid.CurrentCell?.InheritedStyle;
                Color color = inheritedStyle?.BackColor ?? Color.Empty;
                if (color.IsEmpty || color.A < byte.MaxValue)
                {
                    color = grid.DefaultCellStyle.BackColor;
                }

                if (color.IsEmpty || color.A < byte.MaxValue)
                {
                    color = SystemColors.Window;
                }

                Color foreColor = inheritedStyle?.ForeColor ?? Color.Empty;
                // An empty, translucent, or background-matching foreground falls back to
                // WindowText.
                if (foreColor.IsEmpty || foreColor.A < byte.MaxValue || foreColor.ToArgb() == color.ToArgb())
                {
                    foreColor = SystemColors.WindowText;
                }

                // If WindowText also equals the background, brightness decides. A black background
                // (brightness 0 < 0.5) gets White text, and a light one gets Black.
                if (foreColor.ToArgb() == color.ToArgb())
                {
                    foreColor = color.GetBrightness() < 0.5f ? Color.White : Color.Black;
                }

                args.CellStyle.BackColor = color;
                args.CellStyle.ForeColor = foreColor;
                args.Control.BackColor = color;
                args.Control.ForeColor = foreColor;
                Control editorControl = args.Control;
                editorControl.Invalidate();
                if (grid.IsHandleCreated)
                {
                    // Queued to run after the current message handling finishes. It reapplies the
                    // background to the editor, and to its parent unless that parent is the grid,
                    // if either no longer matches.
                    grid.BeginInvoke(new Action(delegate
                    {
                        if (editorControl.IsDisposed)
                        {
                            return;
                        }

                        if (editorControl.BackColor.ToArgb() != color.ToArgb())
                        {
                            editorControl.BackColor = color;
                        }

                        Control? parent = editorControl.Parent;
                        if (parent != null && !parent.IsDisposed && parent != grid && parent.BackColor.ToArgb() != color.ToArgb())
                        {
                            parent.BackColor = color;
                        }

                        editorControl.Invalidate();
                    }));
                }
            }
            catch (Exception)
            {
            }
        };
    }

    /// <summary>
    /// Recursively wires up a control and its subtree. Grid rules, ControlAdded handling and paint
    /// buffering apply in every language. Re-translation handlers are attached only when English is
    /// active; otherwise the method just recurses and returns.
    /// </summary>
    private static void AttachHandlers(Control control)
    {
        // Forms are added to trackedControls by their discovery paths, so only non-form controls
        // are tracked here.
        if (!trackedControls.Contains(control) && !(control is Form))
        {
            trackedControls.Add(control);
            control.Disposed += delegate
            {
                trackedControls.Remove(control);
            };
        }

        // New children that are not yet tracked are translated and wired up, including their own
        // subtrees.
        control.ControlAdded += delegate(object? _, ControlEventArgs args)
        {
            if (args.Control == null || trackedControls.Contains(args.Control))
            {
                return;
            }

            TranslateControl(args.Control);
            AttachHandlers(args.Control);
        };
        if (control is DataGridView grid)
        {
            EnforceReadOnlyRules(grid);
            DisableSorting(grid);
            HookEditingColors(grid);
        }

        EnablePaintBuffering(control);
        if (!OrtakDil.IngilizceMi)
        {
            foreach (Control child in control.Controls)
            {
                AttachHandlers(child);
            }

            return;
        }

        if (control is Label || control is Button || control is CheckBox || control is RadioButton || control is GroupBox || control is Form)
        {
            control.TextChanged += delegate
            {
                RetranslateText(control);
            };
        }
        else if (control is TextBox { ReadOnly: not false } textBox)
        {
            textBox.TextChanged += delegate
            {
                RetranslateText(textBox);
            };
        }
        else if (control is TabControl tabControl)
        {
            foreach (object tabPage in tabControl.TabPages)
            {
                // The loop variable is copied into a local so each handler refers to its own tab
                // page.
                object page = tabPage;
                ((TabPage)page).TextChanged += delegate
                {
                    RetranslateText((Control)page);
                };
            }
        }

        if (control is DataGridView formattedGrid)
        {
            HookCellFormatting(formattedGrid);
        }

        if (control is ListBox listBox && listBox is not CheckedListBox)
        {
            HookListControl(listBox);
        }

        if (control is ToolStrip toolStrip)
        {
            toolStrip.ItemAdded += delegate(object? _, ToolStripItemEventArgs args)
            {
                if (args.Item != null)
                {
                    TranslateToolStripItem(args.Item);
                }
            };
        }

        foreach (Control childControl in control.Controls)
        {
            AttachHandlers(childControl);
        }
    }

    /// <summary>
    /// Only Automatic columns become NotSortable; Programmatic and NotSortable columns are left as
    /// they are.
    /// </summary>
    internal static void DisableAutomaticSort(DataGridViewColumn column)
    {
        if (column != null && column.SortMode == DataGridViewColumnSortMode.Automatic)
        {
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
    }

    /// <summary>
    /// Applies only to controls whose exact type is Panel or PictureBox, not subclasses. Without
    /// the event-list reflection it only turns on ResizeRedraw. Otherwise it enables double
    /// buffering only when a handler is already registered under paintEventKey. Reflection failures
    /// are ignored.
    /// </summary>
    private static void EnablePaintBuffering(Control control)
    {
        Type type = control.GetType();
        if (!(type == typeof(Panel)) && !(type == typeof(PictureBox)))
        {
            return;
        }

        try
        {
            if (setStyleMethod == null)
            {
                return;
            }

            if (paintEventKey == null || eventsProperty == null)
            {
                setStyleMethod.Invoke(control, new object[2]
                {
                    ControlStyles.ResizeRedraw,
                    true
                });
                return;
            }

            EventHandlerList? events = eventsProperty.GetValue(control) as EventHandlerList;
            if (events == null || events[paintEventKey] == null)
            {
                return;
            }

            setStyleMethod.Invoke(control, new object[2]
            {
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw,
                true
            });
            control.Invalidate();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Skips nested calls, empty text, text equal to the last value this method set, and text that
    /// translation leaves unchanged. Text boxes use OrtakDil.Metin directly, while other controls
    /// keep a numeric prefix through TranslateText.
    /// </summary>
    private static void RetranslateText(Control control)
    {
        if (isUpdatingText)
        {
            return;
        }

        string text = control.Text;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        if (lastTranslatedTexts.TryGetValue(control, out var value) && value == text)
        {
            return;
        }

        string translated = (control is TextBox) ? OrtakDil.Metin(text) : TranslateText(text);
        if (translated == text)
        {
            return;
        }

        try
        {
            isUpdatingText = true;
            control.Text = translated;
        }
        finally
        {
            isUpdatingText = false;
        }

        // Stores the text as read back after assignment, so the comparison above matches what the
        // next TextChanged will report.
        lastTranslatedTexts.AddOrUpdate(control, control.Text);
    }

    /// <summary>
    /// Attaches at most once per grid. Only string values in read-only cells, or in any cell of a
    /// read-only grid, are translated for display. Editable cells show their raw value. Headers of
    /// columns added later are translated too.
    /// </summary>
    private static void HookCellFormatting(DataGridView grid)
    {
        if (!formattedControls.Add(grid))
        {
            return;
        }

        grid.CellFormatting += delegate(object? _, DataGridViewCellFormattingEventArgs args)
        {
            if (!OrtakDil.IngilizceMi || args.Value is not string text || args.RowIndex < 0 || args.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewCell cell = grid.Rows[args.RowIndex].Cells[args.ColumnIndex];
            if (!cell.ReadOnly && !grid.ReadOnly)
            {
                return;
            }

            string translated = OrtakDil.Metin(text);
            if (!(translated == text))
            {
                args.Value = translated;
                // Set only when translation changed the text; otherwise the grid applies its
                // default formatting.
                args.FormattingApplied = true;
            }
        };
        grid.ColumnAdded += delegate(object? _, DataGridViewColumnEventArgs args)
        {
            args.Column.HeaderText = OrtakDil.C(args.Column.HeaderText);
        };
        grid.Invalidate();
    }
}

/// <summary>
/// Row type for TranslateComboBoxColumn's data source. The column binds its display and value
/// members to these properties by name.
/// </summary>
internal sealed class TranslationPair(string source, string target)
{
    public string Source { get; } = source;

    public string Target { get; } = target;
}
