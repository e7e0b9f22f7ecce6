/*
 * Main window of the server application: it starts a ServerController, exits if another process
 * with the same name is running, raises the HTTP connection settings, and embeds four child forms
 * as tabs beside a web browser panel. The constructor builds the controls and hooks the Load
 * handler, so all the startup work runs when the form first loads. The static helpers at the end
 * each wrap a single property set or call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace FileServer
{
    public class FormMain : Form
    {
        /// <summary>
        /// Fills the left part of the window and holds one page per embedded form.
        /// </summary>
        private TabControl tabControl;
        /// <summary>
        /// Sits to the right of the tabs, anchored top-right, and loads an absolute URL taken from
        /// string resources.
        /// </summary>
        private WebBrowser webBrowser;
        private IContainer components = null;

        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once, on the first Load, through the handler attached in InitializeComponent.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // The controller is held only in this local and is started before the
            // duplicate-process check.
            ServerController controller = new ServerController();
            controller.Start();
            SetScriptErrorsSuppressed(webBrowser, true);

            // The result includes this process, so a count above one means another process shares
            // the name. For example, one other copy running gives 2, and this copy exits.
            Process[] processes = GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            bool alreadyRunning = processes.Length > 1;
            if (alreadyRunning)
            {
                ShowMessage(GetResourceString(2404));
                // Returning here keeps the tabs from being added to a window that is closing.
                ExitApplication();
                return;
            }

            // The limit applies to service points created after this call.
            SetConnectionLimit(65535);
            // With this off, request bodies are sent at once instead of after waiting for a
            // 100-Continue reply.
            SetExpect100Continue(false);
            // Tabs appear in the order of these calls.
            AddTabPage(new Bs2AServer(), GetResourceString(2424));
            AddTabPage(new A2BsServer(), StringResources.v10buyTtN7(2444));
            AddTabPage(new FormUnzip(), StringResources.v10buyTtN7(2466));
            AddTabPage(new FormMySQL(), StringResources.v10buyTtN7(2474));
        }

        /// <summary>
        /// A Form must have TopLevel set to false before it can be added to another control's
        /// collection, or the add throws. Dock Fill makes it follow the tab page's size.
        /// </summary>
        private void AddTabPage(Form form, string title)
        {
            SetTopLevel(form, false);
            form.FormBorderStyle = FormBorderStyle.None;
            SetDock(form, DockStyle.Fill);
            // An embedded form stays hidden until Show is called.
            form.Show();

            TabPage page = new TabPage();
            page.Text = title;
            ((Control.ControlCollection)GetControlCollection(page)).Add(form);
            tabControl.TabPages.Add(page);
        }

        protected override void Dispose(bool disposing)
        {
            // components is only set by designer code, so it may still be null here.
            if (disposing && components != null)
            {
                DisposeObject(components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are configured and resumed at the end so that
        /// each property change does not trigger its own layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMain));
            tabControl = new TabControl();
            webBrowser = new WebBrowser();
            SuspendControlLayout(this);

            SetAnchor(tabControl, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            SetLocation(tabControl, new Point(1, 0));
            tabControl.Margin = new Padding(4, 4, 4, 4);
            SetName(tabControl, GetResourceString(2492));
            SetSelectedIndex(tabControl, 0);
            SetSize(tabControl, new Size(709, 656));
            SetTabIndex(tabControl, 1);

            SetAnchor(webBrowser, AnchorStyles.Top | AnchorStyles.Right);
            webBrowser.Location = new Point(713, 5);
            SetMargin(webBrowser, new Padding(4, 4, 4, 4));
            SetMinimumSize(webBrowser, new Size(27, 25));
            SetName(webBrowser, StringResources.v10buyTtN7(2502));
            SetSize(webBrowser, new Size(527, 556));
            SetTabIndex(webBrowser, 2);
            SetUrl(webBrowser, new Uri(GetResourceString(2528), UriKind.Absolute));

            SetAutoScaleDimensions(this, new SizeF(8f, 15f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetClientSize(this, new Size(1249, 659));
            this.Controls.Add(webBrowser);
            AddControlTo(GetChildControls(this), tabControl);
            Icon = (Icon)GetResourceObject(resources, GetResourceString(1306));
            SetFormMargin(this, new Padding(4, 4, 4, 4));
            this.Name = StringResources.v10buyTtN7(2582);
            SetText(this, GetResourceString(2602));
            Load += new EventHandler(FormMain_Load);
            ResumeControlLayout(this, false);
        }

        /// <summary>
        /// The helpers below each wrap one property set or call; those that take an object argument
        /// cast it to the type that member needs, and an argument of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetScriptErrorsSuppressed(object o, bool value)
        {
            ((WebBrowser)o).ScriptErrorsSuppressed = value;
        }

        internal static Process[] GetProcessesByName(string name)
        {
            return Process.GetProcessesByName(name);
        }

        internal static string GetResourceString(int id)
        {
            return StringResources.v10buyTtN7(id);
        }

        internal static DialogResult ShowMessage(string text)
        {
            return MessageBox.Show(text);
        }

        internal static void ExitApplication()
        {
            Application.Exit();
        }

        internal static void SetConnectionLimit(int limit)
        {
            ServicePointManager.DefaultConnectionLimit = limit;
        }

        internal static void SetExpect100Continue(bool value)
        {
            ServicePointManager.Expect100Continue = value;
        }

        internal static void SetTopLevel(object o, bool value)
        {
            ((Form)o).TopLevel = value;
        }

        internal static void SetDock(object o, DockStyle value)
        {
            ((Control)o).Dock = value;
        }

        internal static object GetControlCollection(object o)
        {
            return ((Control)o).Controls;
        }

        internal static void DisposeObject(object o)
        {
            ((IDisposable)o).Dispose();
        }

        internal static void SuspendControlLayout(object o)
        {
            ((Control)o).SuspendLayout();
        }

        internal static void SetAnchor(object o, AnchorStyles value)
        {
            ((Control)o).Anchor = value;
        }

        internal static void SetLocation(object o, Point value)
        {
            ((Control)o).Location = value;
        }

        internal static void SetName(object o, object value)
        {
            ((Control)o).Name = (string)value;
        }

        internal static void SetSelectedIndex(object o, int value)
        {
            ((TabControl)o).SelectedIndex = value;
        }

        internal static void SetSize(object o, Size value)
        {
            ((Control)o).Size = value;
        }

        internal static void SetTabIndex(object o, int value)
        {
            ((Control)o).TabIndex = value;
        }

        internal static void SetMargin(object o, Padding value)
        {
            ((Control)o).Margin = value;
        }

        internal static void SetMinimumSize(object o, Size value)
        {
            ((Control)o).MinimumSize = value;
        }

        internal static void SetUrl(object o, object value)
        {
            ((WebBrowser)o).Url = (Uri)value;
        }

        internal static void SetAutoScaleDimensions(object o, SizeF value)
        {
            ((ContainerControl)o).AutoScaleDimensions = value;
        }

        internal static void SetAutoScaleMode(object o, AutoScaleMode value)
        {
            ((ContainerControl)o).AutoScaleMode = value;
        }

        internal static void SetClientSize(object o, Size value)
        {
            ((Form)o).ClientSize = value;
        }

        /// <summary>
        /// Returns the same collection as GetControlCollection.
        /// </summary>
        internal static object GetChildControls(object o)
        {
            return ((Control)o).Controls;
        }

        internal static void AddControlTo(object o, object control)
        {
            ((Control.ControlCollection)o).Add((Control)control);
        }

        /// <summary>
        /// ResourceManager.GetObject returns null when the name is not found, and the cast to Icon
        /// then gives a null icon.
        /// </summary>
        internal static object GetResourceObject(object o, object name)
        {
            return ((System.Resources.ResourceManager)o).GetObject((string)name);
        }

        internal static void SetFormMargin(object o, Padding value)
        {
            ((Form)o).Margin = value;
        }

        internal static void SetText(object o, object value)
        {
            ((Control)o).Text = (string)value;
        }

        /// <summary>
        /// Passing false resumes layout without forcing an immediate layout pass.
        /// </summary>
        internal static void ResumeControlLayout(object o, bool performLayout)
        {
            ((Control)o).ResumeLayout(performLayout);
        }
    }
}
