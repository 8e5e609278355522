/*
 * Drives the client's forms and settings against the shared test SSH server, reaching private
 * fields and handlers through reflection and calling them the way FormMain's controls would. Each
 * test gets a fresh remote root holding sub/inner, empty and f.txt. SettingsFile writes a settings
 * XML that points the client at that root, and Open sets the plink and pscp paths in the client's
 * user settings before showing FormMain. Answering clicks through modal boxes on a timer so
 * handlers that ask or report can finish. Tests then check the tree, the status text, the remote
 * files and the captions seen.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SSHPuTTY.Client;
using Xunit;
using ClientConfiguration = SSHPuTTY.Client.Configuration;

namespace SSHPuTTY.Tests
{
    /// <summary>
    /// Runs the client's own classes in a window under the test run's X display; handlers of
    /// FormMain are called as its controls call them.
    /// </summary>
    [Collection("ssh")]
    public class ClientTests
    {
        /// <summary>
        /// Injected by xUnit from the "ssh" collection fixture, so every test class in that
        /// collection shares one server.
        /// </summary>
        readonly SshServer _ssh;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test has its own root and changes
        /// made by one test never show up in another.
        /// </summary>
        readonly string _root;

        /// <summary>
        /// Builds the layout the tests expect: exactly three root entries, which sort as "empty",
        /// "f.txt", "sub".
        /// </summary>
        public ClientTests(SshServer ssh)
        {
            _ssh = ssh;
            _root = ssh.NewFolder();
            // CreateDirectory makes missing parents too, so this single call creates both sub and
            // sub/inner.
            Directory.CreateDirectory(Path.Combine(_root, "sub", "inner"));
            Directory.CreateDirectory(Path.Combine(_root, "empty"));
            File.WriteAllText(Path.Combine(_root, "f.txt"), "f");
        }

        /// <summary>
        /// GetField does not return private fields declared on base classes, so only fields of the
        /// object's own runtime type can be read this way.
        /// </summary>
        static object Get(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Exceptions thrown inside the handler reach the caller wrapped in
        /// TargetInvocationException, and an overloaded name makes GetMethod throw
        /// AmbiguousMatchException.
        /// </summary>
        static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// Each call uses a new folder, so two calls in one test (as in C1) give two separate
        /// files. Only host, port, user and ppk come from the fixture; root is this test's folder,
        /// and no password or tool paths are written.
        /// </summary>
        string SettingsFile()
        {
            string file = Path.Combine(_ssh.NewFolder(), "settings.xml");
            var c = _ssh.Config(new ClientConfiguration());
            File.WriteAllText(file, string.Format("<settings><host>{0}</host><port>{1}</port><user>{2}</user><ppk>{3}</ppk><root>{4}</root></settings>", c.host, c.port, c.user, c.ppk, _root));
            return file;
        }

        /// <summary>
        /// Finds the client's generated settings type by name and returns its static Default
        /// instance. Values set through it therefore stay in effect for the rest of the process.
        /// </summary>
        static ApplicationSettingsBase Settings()
        {
            return (ApplicationSettingsBase)typeof(FormMain).Assembly.GetType("SSHPuTTY.Client.Properties.Settings").GetProperty("Default").GetValue(null);
        }

        /// <summary>
        /// A null settingsFile opens the form with nothing loaded, and C1 expects Run to be
        /// disabled in that case.
        /// </summary>
        static FormMain Open(string settingsFile)
        {
            // the client takes plink and pscp from its user settings
            var settings = Settings();
            settings["plink"] = "/usr/bin/plink";
            settings["pscp"] = "/usr/bin/pscp";
            // SettingsFile is assigned after the constructor has run but before Show. Show, unlike
            // ShowDialog, returns at once, so the test can go on driving the form.
            var form = new FormMain { SettingsFile = settingsFile };
            form.Show();
            return form;
        }

        /// <summary>
        /// PerformClick raises the button's Click event, so whatever handler the form wired to it
        /// runs, just as for a mouse click.
        /// </summary>
        static void Run(FormMain form)
        {
            ((ToolStripButton)Get(form, "runToolStripButton")).PerformClick();
        }

        /// <summary>
        /// runs what may show message boxes, answers each with the button of that text and
        /// returns their captions.
        /// </summary>
        static List<string> Answering(string button, Action act)
        {
            // Captions are collected in the order the boxes were found, and the list is empty when
            // act shows no box (the f.txt case in C10).
            var captions = new List<string>();
            // A WinForms timer ticks on the UI thread. A modal box runs its own message loop, so
            // ticks keep coming while act is blocked inside that box.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot first, because clicking a button closes its box and
                    // changes Application.OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        captions.Add(box.Text);
                        // First throws InvalidOperationException when no direct child button has
                        // that text, and the test then fails inside the tick handler.
                        box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                    }
                };
                timer.Start();
                // The using block disposes the timer once act returns, so no box shown later is
                // answered.
                act();
            }
            return captions;
        }

        static TreeView Tree(FormMain form)
        {
            return (TreeView)Get(form, "treeViewRemote");
        }

        static string[] Names(TreeNodeCollection nodes)
        {
            // An ordinal sort keeps the expected arrays independent of culture, for example
            // "empty", "f.txt", "sub".
            return nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void C1_StartsWithASettingsFileOrNone()
        {
            // Starts the real client executable under mono with a settings file as its argument.
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SSHPuTTYClient.exe") + "\" \"" + SettingsFile() + "\"") { UseShellExecute = false });
            // A process that is still running after 5 s counts as a start without a crash, and it
            // is then killed.
            Assert.False(p.WaitForExit(5000));
            p.Kill();
            using (var form = Open(SettingsFile()))
            {
                // The grid's selected object is the configuration loaded from the file, so its
                // root must equal this test's folder.
                var grid = (PropertyGrid)Get(form, "propertyGridSettings");
                Assert.Equal(_root, ((ClientConfiguration)grid.SelectedObject).root);
                Assert.True(((ToolStripButton)Get(form, "runToolStripButton")).Enabled);
            }
            using (var form = Open(null))
            {
                Assert.False(((ToolStripButton)Get(form, "runToolStripButton")).Enabled);
            }
        }

        [Fact]
        public void C2_EditEnablesSaveClearsPasswordAndTree_KeyEditorFiltersPpk()
        {
            using (var form = Open(SettingsFile()))
            {
                Run(form);
                var c = (ClientConfiguration)((PropertyGrid)Get(form, "propertyGridSettings")).SelectedObject;
                c.pwd = "pw";
                c.root = null;
                // The handler gets null as both sender and arguments, so this check holds only
                // while the handler reads neither.
                Call(form, "propertyGridSettings_PropertyValueChanged", null, null);
                Assert.True(((ToolStripButton)Get(form, "saveToolStripButton")).Enabled);
                // Run goes off because root was set to null just before the change was reported.
                Assert.False(((ToolStripButton)Get(form, "runToolStripButton")).Enabled);
                Assert.Null(c.pwd);
                Assert.Empty(Tree(form).Nodes);
                Assert.Null(Tree(form).ContextMenuStrip);
                // The grid asks the ppk property for its editor. It must be the
                // PrivateKeySelectionEditor subclass, whose Filter puts the .ppk entry before the
                // base class's all-files entry.
                var editor = (FileSelectionEditor)TypeDescriptor.GetProperties(c)["ppk"].GetEditor(typeof(UITypeEditor));
                Assert.IsType<PrivateKeySelectionEditor>(editor);
                Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
                Assert.Equal("Private Key Files (*.ppk)|*.ppk|All files (*.*)|*.*", editor.Filter());
            }
        }

        [Fact]
        public void C3_ClientSettingsKeepRoot_ValidityAndPasswordPrompt()
        {
            string file = SettingsFile();
            // The tool paths are set in code because the XML written by SettingsFile does not
            // contain them.
            var c = new ClientConfiguration(file) { plink = "/usr/bin/plink", pscp = "/usr/bin/pscp" };
            Assert.True(c.IsValid());
            // While the key file named in the settings exists, no password prompt is needed.
            Assert.False(c.PromptForPassword());
            c.root = "/elsewhere";
            c.Save();
            Assert.Equal("/elsewhere", new ClientConfiguration(file).root);
            // Adding ".missing" names a key file that does not exist, which turns the prompt on
            // until pwd holds a value.
            c.ppk = c.ppk + ".missing";
            Assert.True(c.PromptForPassword());
            c.pwd = "pw";
            Assert.False(c.PromptForPassword());
            c.plink = "/nonexistent/plink";
            Assert.False(c.IsValid());
        }

        [Fact]
        public void C4_C14_RunListsRootAndShowsTheCommand()
        {
            using (var form = Open(SettingsFile()))
            {
                Run(form);
                var tree = Tree(form);
                Assert.Equal(new[] { "empty", "f.txt", "sub" }, Names(tree.Nodes));
                // Image index 1 marks folders and 2 marks files in a fresh listing, and the
                // context menu appears only after a listing.
                Assert.Equal(1, tree.Nodes["sub"].ImageIndex);
                Assert.Equal(2, tree.Nodes["f.txt"].ImageIndex);
                Assert.NotNull(tree.ContextMenuStrip);
                // The status bar shows the plink command with the root in single quotes, followed
                // by " ... ok!".
                Assert.Equal("plink: ls --time-style=long-iso -la '" + _root + "' ... ok!", ((ToolStripStatusLabel)Get(form, "toolStripStatusLabel1")).Text);
            }
        }

        [Fact]
        public void C4_C9_DialogsHandBackPasswordAndFolderName()
        {
            var c = new ClientConfiguration { pwd = "old" };
            // Cancel runs first, so c.pwd still holds "old" when it is checked, and OK then shows
            // the change to "typed".
            foreach (var button in new[] { "buttonCancel", "buttonOK" })
            {
                using (var pwd = new FormPwd { Config = c })
                {
                    // Button.PerformClick does nothing while the button cannot be selected, so the
                    // form must be shown for the clicks to count.
                    pwd.Show();
                    ((TextBox)Get(pwd, "textBoxPwd")).Text = "typed";
                    ((Button)Get(pwd, button)).PerformClick();
                    Assert.Equal(button == "buttonOK" ? "typed" : "old", c.pwd);
                }
            }
            // FormNewDir is never shown because only its two properties, which wrap a label and a
            // text box, are read.
            using (var dir = new FormNewDir { parentDir = "/p" })
            {
                ((TextBox)Get(dir, "textBoxDirName")).Text = "new";
                Assert.Equal("/p", dir.parentDir);
                Assert.Equal("new", dir.dirName);
            }
        }

        [Fact]
        public void C6_SelectingOrLoadingAFolderListsItOnce()
        {
            using (var form = Open(SettingsFile()))
            {
                Run(form);
                var sub = Tree(form).Nodes["sub"];
                // Two passes: selecting a folder again must still leave exactly one "inner" child,
                // with no duplicates added.
                for (int i = 0; i < 2; i++)
                {
                    Call(form, "treeViewRemote_AfterSelect", Tree(form), new TreeViewEventArgs(sub, TreeViewAction.ByMouse));
                    Assert.Equal(new[] { "inner" }, Names(sub.Nodes));
                    // After the folder is selected, its image index changes from 1 (as in C4) to
                    // 0.
                    Assert.Equal(0, sub.ImageIndex);
                }
                var inner = sub.Nodes["inner"];
                File.WriteAllText(Path.Combine(_root, "sub", "inner", "inner.xml"), "");
                // The handler takes its node from the sender's Tag, so a bare MenuItem whose Tag
                // is that node stands in for the menu click.
                Call(form, "LoadDir_Click", new MenuItem { Tag = inner }, EventArgs.Empty);
                Assert.Equal(4, inner.Nodes["inner.xml"].ImageIndex);
                // a folder gone when selected shows the error and is listed once it is back
                var empty = Tree(form).Nodes["empty"];
                Directory.Delete(Path.Combine(_root, "empty"));
                // Selecting a folder that has been deleted must show exactly one box, captioned
                // "Remote host error".
                Assert.Equal(new[] { "Remote host error" }, Answering("OK", () => Call(form, "treeViewRemote_AfterSelect", Tree(form), new TreeViewEventArgs(empty, TreeViewAction.ByMouse))));
                // A failed listing leaves the folder at image index 1 rather than 0.
                Assert.Equal(1, empty.ImageIndex);
                Directory.CreateDirectory(Path.Combine(_root, "empty", "back"));
                Call(form, "LoadDir_Click", new MenuItem { Tag = empty }, EventArgs.Empty);
                Assert.Equal(new[] { "back" }, Names(empty.Nodes));
            }
        }

        [Fact]
        public void C10_CtrlVPastesIntoTheSelectedFolderNotAFile()
        {
            // Puts one local file on the clipboard as a file drop list, which is the source for
            // Ctrl+V.
            string local = Path.Combine(_ssh.NewFolder(), "pasted.txt");
            File.WriteAllText(local, "p");
            Clipboard.SetFileDropList(new StringCollection { local });
            using (var form = Open(SettingsFile()))
            {
                Run(form);
                var tree = Tree(form);
                foreach (string name in new[] { "f.txt", "empty" })
                {
                    // a click on the node selects it, as the tree takes a mouse click
                    var at = tree.Nodes[name].Bounds.Location;
                    foreach (string press in new[] { "OnMouseDown", "OnMouseUp" })
                    {
                        // OnMouseDown and OnMouseUp are protected on Control, so they are invoked
                        // through reflection 2 pixels inside the node's bounds to select it the
                        // way a real click does.
                        typeof(Control).GetMethod(press, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0) });
                    }
                    Assert.Same(tree.Nodes[name], tree.SelectedNode);
                    var asked = Answering("OK", () => Call(form, "treeViewRemote_KeyDown", tree, new KeyEventArgs(Keys.Control | Keys.V)));
                    // Pasting on a file shows no box at all. Pasting on a folder asks "Confirm
                    // upload" once, and Answering confirms it.
                    Assert.Equal(name == "empty" ? new[] { "Confirm upload" } : new string[0], asked);
                }
                // Only the folder gets the file: "empty" now holds pasted.txt, and f.txt still
                // holds "f".
                Assert.True(File.Exists(Path.Combine(_root, "empty", "pasted.txt")));
                Assert.Equal(new[] { "pasted.txt" }, Names(tree.Nodes["empty"].Nodes));
                Assert.Equal("f", File.ReadAllText(Path.Combine(_root, "f.txt")));
            }
        }

        [Fact]
        public void C11_C12_RenameByLabelEditAndRefresh()
        {
            using (var form = Open(SettingsFile()))
            {
                Run(form);
                var tree = Tree(form);
                // The new label contains a space, which the remote rename must keep, and the tree
                // must show the new name in place of f.txt.
                Call(form, "treeViewRemote_AfterLabelEdit", tree, new NodeLabelEditEventArgs(tree.Nodes["f.txt"], "g h.txt"));
                Assert.True(File.Exists(Path.Combine(_root, "g h.txt")));
                Assert.Equal(new[] { "empty", "g h.txt", "sub" }, Names(tree.Nodes));
                var empty = tree.Nodes["empty"];
                File.WriteAllText(Path.Combine(_root, "empty", "new.txt"), "");
                // A refresh must pick up a file added on the server after the folder was first
                // listed.
                Call(form, "RefreshDir_Click", new MenuItem { Tag = empty }, EventArgs.Empty);
                Assert.Equal(new[] { "new.txt" }, Names(empty.Nodes));
                // Renaming a child node renames it inside its own parent folder, not at the root.
                Call(form, "treeViewRemote_AfterLabelEdit", tree, new NodeLabelEditEventArgs(empty.Nodes["new.txt"], "renamed"));
                Assert.Equal(new[] { "renamed" }, Names(tree.Nodes["empty"].Nodes));
            }
        }

        [Fact]
        public void C13_ExitCloses()
        {
            var form = Open(null);
            ((ToolStripButton)Get(form, "exitToolStripButton")).PerformClick();
            // Closing a form shown with Show disposes it, so IsDisposed proves the exit button
            // closed the form.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void C13_HelpHandsTheAddressToXdgOpen()
        {
            // a recording xdg-open first on PATH
            string bin = _ssh.NewFolder(), got = Path.Combine(bin, "url"), path = Environment.GetEnvironmentVariable("PATH");
            // The fake xdg-open writes its first argument to a .tmp file and then moves it into
            // place, so the url file only ever appears complete.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nprintf %s \"$1\" > " + got + ".tmp && mv " + got + ".tmp " + got + "\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            // The script's folder is put first on PATH, so the form's help button starts this
            // script and not the system's xdg-open.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                var form = Open(null);
                ((ToolStripButton)Get(form, "helpToolStripButton")).PerformClick();
                // Polls for the url file every 100 ms, 100 times, so the test waits at most about
                // 10 s.
                for (int i = 0; i < 100 && !File.Exists(got); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                // The address handed over must equal the helpURL user setting.
                Assert.Equal(Settings()["helpURL"], File.ReadAllText(got));
                form.Close();
            }
            finally
            {
                // PATH is restored even when an assertion fails, so later tests find the real
                // tools.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
