/*
 * Lets a user edit a Configuration in the property grid and then browse and change the remote
 * host's files in a tree view. Every remote step builds a fresh PLINK (listing, rename, delete,
 * new directory) or PSCP (transfers) from the grid's current Configuration, so edits take effect
 * on the next call. Tree nodes carry their PLINK.RemoteHostFile in Tag, and their ImageIndex
 * doubles as state: odd means a directory not listed yet, even means a listed directory or a file.
 * Remote paths are CurrentRoot plus the node's FullPath. After a change, either one node is
 * re-listed through RefreshNode or the whole tree is rebuilt by clicking the run button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SSHPuTTY;

namespace SSHPuTTY.Client
{
    public partial class FormMain : Form
    {
        #region Properties

        /// <summary>
        /// Read only in FormMain_Load, so it must be set before the form is shown; a missing or
        /// empty path leaves a default Configuration in the grid.
        /// </summary>
        public string SettingsFile { get; set; }

        /// <summary>
        /// The directory node the drag pointer last rested on; DragOver compares against it to tell
        /// whether the pointer has stayed on the same node.
        /// </summary>
        private TreeNode _dropTarget;
        /// <summary>
        /// Time the pointer reached _dropTarget; DragOver expands that node once more than 400 ms
        /// have passed since then.
        /// </summary>
        private DateTime _dropStartTime = DateTime.Now;

        /// <summary>
        /// Use so that the user only has to select a directory once during the lifetime of this app instance
        /// </summary>
        private string _folderBrowserDialogCachedFolder = null;

        #endregion

        #region Form events

        public FormMain()
        {
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The grid edits this one object in place; Open loads into it and Save writes it back,
            // so no handler replaces it later.
            var c = new Configuration();
            if (!string.IsNullOrEmpty(SettingsFile) && File.Exists(SettingsFile))
            {
                c.Load(SettingsFile);
            }
            this.propertyGridSettings.SelectedObject = c;
            // Listing stays disabled until the settings pass IsValid, so an invalid Configuration
            // never reaches PLINK from the button.
            runToolStripButton.Enabled = c.IsValid();
        }

        private void propertyGridSettings_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Clearing pwd makes the next run prompt again (when PromptForPassword asks for it)
            // rather than reuse a password typed for the old settings.
            saveToolStripButton.Enabled = true;
            (propertyGridSettings.SelectedObject as Configuration).pwd = null;
            runToolStripButton.Enabled = (propertyGridSettings.SelectedObject as Configuration).IsValid();
            // The listed nodes belong to the old settings, so they and the root context menu are
            // dropped until the next successful listing.
            treeViewRemote.Nodes.Clear();
            treeViewRemote.ContextMenuStrip = null;
        }

        #endregion

        #region Properties of SSHPuTTY.Client

        /// <summary>
        /// Creates a new plink operation handler. Ensures that the handler has got the current settings from the user.
        /// </summary>
        /// <returns>Returns the new handler</returns>
        private PLINK NewPLINK()
        {
            // The callback turns each progress report into status text, e.g. a start report for
            // the command ls \"/tmp\" shows as: plink: ls "/tmp" ... with nothing after it.
            return new PLINK(propertyGridSettings.SelectedObject as Configuration, (string command, PuTTYProcess.ExeState state) =>
                {
                    // Escaped quotes are shown unescaped. State start appends nothing, and any
                    // other state is appended with "!".
                    toolStripStatusLabel1.Text = "plink: " + command.Replace(@"\""","\"") + " ... " + (state == PuTTYProcess.ExeState.start ? "" : state + "!");
                    // Refresh repaints the status strip at once instead of waiting for the message
                    // loop, which the calling handler is still holding.
                    toolStripStatusLabel1.GetCurrentParent().Refresh();
                });
        }

        /// <summary>
        /// Creates a new pscp operation handler. Ensures that the handler has got the current settings from the user.
        /// </summary>
        /// <returns>Returns the new handler</returns>
        private PSCP NewPSCP()
        {
            // Same status reporting as NewPLINK, with the prefix "pscp: " so the two tools can be
            // told apart.
            return new PSCP(propertyGridSettings.SelectedObject as Configuration, (string command, PuTTYProcess.ExeState state) =>
                {
                    toolStripStatusLabel1.Text = "pscp: " + command.Replace(@"\""", "\"") + " ... " + (state == PuTTYProcess.ExeState.start ? "" : state + "!");
                    toolStripStatusLabel1.GetCurrentParent().Refresh();
                });
        }

        /// <summary>
        /// The root path on the remote host that the main treeview currently (re)presents
        /// </summary>
        private string CurrentRoot
        {
            get
            {
                // Null when the grid holds no Configuration; FullRemotePath relies on this value
                // being set.
                return (propertyGridSettings.SelectedObject is Configuration ? (propertyGridSettings.SelectedObject as Configuration).root : null);
            }
        }
        #endregion

        #region Toolstrip button events

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            (propertyGridSettings.SelectedObject as Configuration).Save();
            // Nothing unsaved is left after Save, so the button stays off until the next grid
            // edit.
            saveToolStripButton.Enabled = false;
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Multiselect = false;
            d.Filter = "Xml files (*.xml)|*.xml";

            // Loading overwrites the existing object rather than making a new one, so the grid
            // only needs Refresh to show the new values.
            if (d.ShowDialog() == DialogResult.OK)
            {
                (propertyGridSettings.SelectedObject as Configuration).Load(d.FileName);
                this.propertyGridSettings.Refresh();
                saveToolStripButton.Enabled = false;
                runToolStripButton.Enabled = (propertyGridSettings.SelectedObject as Configuration).IsValid();
            }
        }

        private void exitToolStripButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            if (SSHPuTTY.Client.Properties.Settings.Default.helpURL.StartsWith("http://") || SSHPuTTY.Client.Properties.Settings.Default.helpURL.StartsWith("https://"))
            {
                // Mono on Unix does not hand a URL to the desktop's opener, so xdg-open gets it there.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    System.Diagnostics.Process.Start("xdg-open", SSHPuTTY.Client.Properties.Settings.Default.helpURL);
                }
                else
                {
                    System.Diagnostics.Process.Start(SSHPuTTY.Client.Properties.Settings.Default.helpURL);
                }
            }
        }

        private void runToolStripButton_Click(object sender, EventArgs e)
        {
            PLINK p;
            // The tree is emptied before the validity check, so an invalid Configuration leaves an
            // empty tree.
            this.treeViewRemote.Nodes.Clear();
            if ((propertyGridSettings.SelectedObject as Configuration).IsValid())
            {
                // The password dialog is shown only when the Configuration asks for it; cancelling
                // it stops the listing with nothing loaded.
                if (!(propertyGridSettings.SelectedObject as Configuration).PromptForPassword() || (new FormPwd() { Config = propertyGridSettings.SelectedObject as Configuration }).ShowDialog() == DialogResult.OK)
                {
                    using (new WaitCursor())
                    {
                        p = NewPLINK();
                        // Top-level entries are added with a null parent, so they go straight into
                        // the tree's root collection.
                        p.ListDirectory(CurrentRoot, false).ForEach(file => AddRemoteFileToTree(null, file));
                        if (p.Success)
                        {
                            // The root context menu is attached only after a listing succeeds, so
                            // upload, paste and new-directory actions on the root need a working
                            // connection.
                            this.treeViewRemote.ContextMenuStrip = this.treeContextMenuStrip;
                        }
                        else
                        {
                            // An unknown host key is the one failure the user can resolve here:
                            // accepting it and then succeeding re-runs this handler from the
                            // start.
                            if (p.UnknownHost)
                            {
                                if (MessageBox.Show(p.ErrorMessage + "\r\n\r\nDo you want to accept this host key?", "New SSH server", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                                {
                                    if (p.AcceptHostKey())
                                    {
                                        this.runToolStripButton.PerformClick();
                                    }
                                    else
                                    {
                                        MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else
                            {
                                MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
        }

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on for the form, so F5 reaches this handler even when the tree or the
            // grid has focus.
            if (e.KeyCode == Keys.F5)
            {
                this.runToolStripButton.PerformClick();
            }
        }
        #endregion

        #region Call plink

        /// <summary>
        /// Shows the wait cursor until the object is disposed
        /// </summary>
        public class WaitCursor : IDisposable
        {
            /// <summary>
            /// Cursor in effect before construction, put back on the first Dispose.
            /// </summary>
            private Cursor m_cursorOld;

            public WaitCursor()
            {
                this.m_cursorOld = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
            }

            /// <summary>
            /// Set on the first Dispose so that a second Dispose does not restore a cursor that may
            /// have been changed since.
            /// </summary>
            private bool disposedValue;

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The disposing flag is not used; both paths only restore the saved cursor.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposedValue)
                {
                    Cursor.Current = m_cursorOld;
                }
                this.disposedValue = true;
            }
        }

        /// <summary>
        /// Makes sure that a form is displayed on top of all other form, until the object is disposed
        /// e.g. using (new TopMostForm(this)) { ... }
        /// </summary>
        public class TopMostForm : IDisposable
        {
            private Form _form;
            /// <summary>
            /// TopMost as it was before construction, so nesting these objects or using them on a
            /// form that was already top-most leaves the form as it found it.
            /// </summary>
            private bool _wasTopMost;

            public TopMostForm(Form form)
            {
                _form = form;
                _wasTopMost = form.TopMost;
                _form.TopMost = true;
            }

            public void Dispose()
            {
                if (_form != null)
                {
                    _form.TopMost = _wasTopMost;
                }
            }
        }

        private string FullRemotePath(string pathRelativeToRoot)
        {
            // A separator is added only when the root lacks one: root /home/u with a.txt gives
            // /home/u/a.txt, and root / with a.txt gives /a.txt.
            return CurrentRoot + (CurrentRoot.EndsWith("/") ? "" : "/") + pathRelativeToRoot;
        }

        private string FullRemotePath(TreeNode node)
        {
            // FullPath joins node texts with the tree's PathSeparator "/", so a node b under a
            // under root /srv maps to /srv/a/b.
            return FullRemotePath(node.FullPath);
        }

        private void AddRemoteFileToTree(TreeNode parent, PLINK.RemoteHostFile remote)
        {
            // The entry for the listed directory itself updates the parent node instead of adding
            // a child; with a null parent (root listing) it is ignored.
            if (remote.isCurrent)
            {
                if (parent != null)
                {
                    // The entry's name is replaced by the node name so the node's tooltip and Tag
                    // name the directory rather than the listing's own entry.
                    remote.name = parent.Name;
                    parent.Tag = remote;
                    parent.ToolTipText = remote.ToString();
                    // Index 0 marks the parent as listed, so AfterSelect will not list it again.
                    parent.SelectedImageIndex = parent.ImageIndex = 0;
                }
            }
            else if (!remote.isParent)
            {
                TreeNodeCollection coll = (parent == null ? this.treeViewRemote.Nodes : parent.Nodes);
                TreeNode child = new TreeNode(remote.name);
                child.Name = remote.name;
                child.Tag = remote;
                child.ToolTipText = remote.ToString();
                // Directories get 1 (not listed yet); a file named after the last segment of its
                // parent path plus .xml gets 4, e.g. app.xml inside /srv/app; any other file gets
                // 2. The last two are even, which NodeMouseClick reads as loaded.
                child.SelectedImageIndex = child.ImageIndex = (remote.isDirectory ? 1 : (remote.parent != null && remote.parent.LastIndexOf('/') >= 0 && string.Compare(remote.parent.Substring(remote.parent.LastIndexOf('/') + 1) + ".xml", remote.name) == 0 ? 4 : 2));
                // Name equals the remote name, so Find in UploadFiles and UploadDir can look up
                // existing remote entries by key.
                coll.Add(child);
            }
        }

        private void RefreshNode(TreeNode node)
        {
            // Clearing children collapses the node, so the earlier state is saved first and
            // restored only when the new listing succeeds.
            bool expanded = node.IsExpanded;
            node.Nodes.Clear();
            var p = NewPLINK();
            using (new WaitCursor())
            {
                p.ListDirectory(FullRemotePath(node), true).ForEach(file => AddRemoteFileToTree(node, file));
            }
            if (p.Success)
            {
                if (expanded) { node.Expand(); }
            }
            else
            {
                // On failure the node keeps no children, since they were cleared before the call.
                MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        #endregion

        #region Treeview events

        /// <summary>
        /// Only to cancel selection, to avoid initial selection of all nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewRemote_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Unknown is the action for a selection set in code, so only user selections get
            // through to AfterSelect.
            if (e.Action == TreeViewAction.Unknown) { e.Cancel = true; }
        }

        private void treeViewRemote_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Index 1 marks a directory that has not been listed yet. Switching it to 0 before
            // listing makes later selections skip the remote call. A failed listing is shown and
            // puts the node back to 1, so it can be listed again.
            if (e.Node.ImageIndex == 1)
            {
                e.Node.SelectedImageIndex = e.Node.ImageIndex = 0;
                var p = NewPLINK();
                using (new WaitCursor())
                {
                    p.ListDirectory(FullRemotePath(e.Node), true).ForEach(file => AddRemoteFileToTree(e.Node, file));
                }
                if (p.Success)
                {
                    e.Node.Expand();
                }
                else
                {
                    e.Node.Nodes.Clear();
                    e.Node.SelectedImageIndex = e.Node.ImageIndex = 1;
                    MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void treeViewRemote_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended with no change, and an unchanged text needs no
            // remote call; both leave the node as it is.
            if (!string.IsNullOrEmpty(e.Label) && string.Compare(e.Label, e.Node.Text) != 0)
            {
                if (string.Compare(e.Label, ".") == 0)
                {
                    MessageBox.Show("The name . (single dot) is invalid. It represents the current directory on Linux systems.", "Invalid name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.CancelEdit = true;
                }
                else if (string.Compare(e.Label, "..") == 0)
                {
                    MessageBox.Show("The name .. (double dot) is invalid. It represents the parent directory on Linux systems.", "Invalid name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.CancelEdit = true;
                }
                else if (e.Label.IndexOf('/') >= 0)
                {
                    MessageBox.Show("The name must not contain a / (slash). This is the path separator on Linux systems.", "Invalid name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.CancelEdit = true;
                }
                else
                {
                    var p = NewPLINK();
                    using (new WaitCursor())
                    {
                        // The new name is passed alone, not as a full path, so the entry stays in
                        // its directory.
                        p.Rename(FullRemotePath(e.Node), e.Label);
                        if (p.Success)
                        {
                            // On success the parent is re-listed, or the whole tree for a
                            // top-level node, so the node and its Tag come from the host rather
                            // than from the edited label.
                            if (e.Node.Parent != null)
                            {
                                RefreshNode(e.Node.Parent);
                            }
                            else
                            {
                                this.runToolStripButton.PerformClick();
                            }
                        }
                    }
                    if (!p.Success)
                    {
                        MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Cancelling the edit puts the old label back, so the tree does not show a
                        // name the host rejected.
                        e.CancelEdit = true;
                    }
                }
            }
        }

        private void treeViewRemote_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A fresh menu is built on every right click, so its entries match the node's state at
            // that moment.
            if (e.Button == MouseButtons.Right && e.Node != null)
            {
                var menuItems = new List<MenuItem>();
                // Even index means a listed directory or a file, whose Tag holds a
                // PLINK.RemoteHostFile; an odd index is a directory that has not been listed and
                // gets only Load.
                if (e.Node.ImageIndex % 2 == 0)
                {
                    if ((e.Node.Tag as PLINK.RemoteHostFile).isDirectory)
                    {
                        var dlitem = new MenuItem("Download");
                        dlitem.Click += DownloadDir_Click;
                        dlitem.Tag = e.Node;
                        menuItems.Add(dlitem);

                        // A MenuItem with the text "-" is shown as a separator line.
                        menuItems.Add(new MenuItem("-"));

                        var ulitem = new MenuItem("Upload file(s)");
                        ulitem.Click += UploadFiles_Click;
                        ulitem.Tag = e.Node;
                        menuItems.Add(ulitem);

                        var uditem = new MenuItem("Upload directory");
                        uditem.Click += UploadDir_Click;
                        uditem.Tag = e.Node;
                        menuItems.Add(uditem);

                        var newitem = new MenuItem("New directory");
                        newitem.Click += CreateSubDir_Click;
                        newitem.Tag = e.Node;
                        menuItems.Add(newitem);

                        menuItems.Add(new MenuItem("-"));

                        var pasteitem = new MenuItem("Paste");
                        // The name lets ContextMenu_Popup find this entry again when the menu
                        // opens.
                        pasteitem.Name = "PASTE";
                        pasteitem.Click += PasteIntoDir_Click;
                        pasteitem.Tag = e.Node;
                        // The clipboard can change between this click and the menu opening, so
                        // ContextMenu_Popup checks it again.
                        pasteitem.Enabled = Clipboard.GetFileDropList() != null && Clipboard.GetFileDropList().Count > 0;
                        menuItems.Add(pasteitem);

                        menuItems.Add(new MenuItem("-"));

                        var ditem = new MenuItem("Delete");
                        ditem.Click += DeleteDir_Click;
                        ditem.Tag = e.Node;
                        menuItems.Add(ditem);

                        var riditem = new MenuItem("Rename");
                        riditem.Click += RenameDir_Click;
                        riditem.Tag = e.Node;
                        menuItems.Add(riditem);

                        menuItems.Add(new MenuItem("-"));

                        var refrItem = new MenuItem("Refresh");
                        refrItem.Click += RefreshDir_Click;
                        refrItem.Tag = e.Node;
                        menuItems.Add(refrItem);
                    }
                    else
                    {
                        var dlitem = new MenuItem("Download");
                        dlitem.Click += DownloadFile_Click;
                        dlitem.Tag = e.Node;
                        menuItems.Add(dlitem);

                        menuItems.Add(new MenuItem("-"));

                        var ditem = new MenuItem("Delete");
                        ditem.Click += DeleteFile_Click;
                        ditem.Tag = e.Node;
                        menuItems.Add(ditem);

                        var riditem = new MenuItem("Rename");
                        riditem.Click += RenameFile_Click;
                        riditem.Tag = e.Node;
                        menuItems.Add(riditem);
                    }
                }
                else
                {
                    var liitem = new MenuItem("Load");
                    liitem.Click += LoadDir_Click;
                    liitem.Tag = e.Node;
                    menuItems.Add(liitem);
                }
                e.Node.ContextMenu = new ContextMenu(menuItems.ToArray());
                // Popup fires each time this node's menu opens, re-checking the clipboard for the
                // Paste entry.
                e.Node.ContextMenu.Popup += ContextMenu_Popup;
            }
        }

        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            if (sender is ContextMenu)
            {
                var menu = sender as ContextMenu;
                // Only the top-level items are searched; a menu without a PASTE entry (file or
                // Load menus) is left unchanged.
                MenuItem[] items = menu.MenuItems.Find("PASTE", false);
                if (items != null && items.Length == 1)
                {
                    var d = Clipboard.GetFileDropList();
                    items[0].Enabled = (d != null && d.Count > 0);
                }
            }
        }

        /// <summary>
        /// Called with the clicked node and its remote entry once VerifyMenuItem has checked both.
        /// </summary>
        private delegate void OnValidMenuItem(TreeNode node, PLINK.RemoteHostFile remoteFile);

        private void VerifyMenuItem(object sender, OnValidMenuItem callback)
        {
            // Any sender that is not a MenuItem tagged with a node whose Tag is a remote entry
            // makes the click do nothing, without a message.
            if (sender is MenuItem && (sender as MenuItem).Tag is TreeNode)
            {
                TreeNode item = (sender as MenuItem).Tag as TreeNode;
                if (item.Tag is PLINK.RemoteHostFile)
                {
                    PLINK.RemoteHostFile file = item.Tag as PLINK.RemoteHostFile;
                    if (callback != null) { callback(item, file); }
                }
            }
        }

        private void LoadDir_Click(object sender, EventArgs e)
        {
            if (sender is MenuItem && (sender as MenuItem).Tag is TreeNode)
            {
                // AfterSelect lists a directory that has not been loaded yet. It is called as a
                // mouse selection, because BeforeSelect cancels a selection made in code.
                treeViewRemote_AfterSelect(sender, new TreeViewEventArgs((sender as MenuItem).Tag as TreeNode, TreeViewAction.ByMouse));
            }
        }

        private void UploadFiles_Click(object sender, EventArgs e)
        {
            // After the upload the same menu item is passed to RefreshDir_Click, which re-lists
            // the directory node it is tagged with.
            VerifyMenuItem(sender, (node, remote) => { UploadFiles(FullRemotePath(node), node.Nodes, () => { RefreshDir_Click(sender, e); }); });
        }

        private void DownloadFile_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) =>
            {
                var d = new SaveFileDialog();
                d.Filter = "All files (*.*)|*.*";
                // The remote name is offered as the local file name; the dialog decides where it
                // is written.
                d.FileName = node.Name;
                if (d.ShowDialog() == DialogResult.OK)
                {
                    var p = NewPSCP();
                    using (new WaitCursor())
                    {
                        p.DownloadFile(FullRemotePath(node), d.FileName);
                    }
                    if (!p.Success)
                    {
                        MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            });
        }

        private void UploadDir_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) => { UploadDir(FullRemotePath(node), node.Nodes, () => { RefreshDir_Click(sender, e); }); });
        }

        private void DownloadDir_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) =>
            {
                var d = new FolderBrowserDialog();
                d.Description = "Select local directory where to save " + FullRemotePath(node) + " when downloaded";
                // The cached folder is offered only while it still exists, otherwise the dialog
                // opens on its default.
                if (_folderBrowserDialogCachedFolder != null && Directory.Exists(_folderBrowserDialogCachedFolder))
                {
                    d.SelectedPath = _folderBrowserDialogCachedFolder;
                }
                if (d.ShowDialog() == DialogResult.OK)
                {
                    _folderBrowserDialogCachedFolder = d.SelectedPath;
                    // A local folder named like the remote directory inside the chosen folder
                    // triggers a merge warning; cancelling stops the download.
                    if (!Directory.Exists(Path.Combine(d.SelectedPath, node.Name)) || MessageBox.Show("The local directory " + Path.Combine(d.SelectedPath, node.Name) + " already exists!\r\n\r\nAre you sure you want to overwrite (merge) it with the remote directory " + FullRemotePath(node) + "?", "Confirm overwrite directory", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        var p = NewPSCP();
                        using (new WaitCursor())
                        {
                            p.DownloadDirectory(FullRemotePath(node), d.SelectedPath);
                        }
                        if (!p.Success)
                        {
                            MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

            });
        }

        private void DeleteDir_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) =>
            {
                if (MessageBox.Show("Are you sure you want to delete directory " + FullRemotePath(node) + " and all its content from the remote host?", "Confirm remote delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    var p = NewPLINK();
                    using (new WaitCursor())
                    {
                        // On success the node is removed locally rather than re-listing its
                        // parent.
                        p.DeleteDirectory(FullRemotePath(node), true);
                    }
                    if (p.Success)
                    {
                        node.Remove();
                    }
                    else
                    {
                        MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            });
        }

        private void CreateSubDir_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) => { CreateSubDir(FullRemotePath(node), () => { RefreshDir_Click(sender, e); }); });
        }

        private void RenameDir_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) =>
            {
                // Only starts editing the label; the remote rename happens in AfterLabelEdit when
                // the edit ends.
                if (!node.IsEditing) { node.BeginEdit(); }
            });
        }

        private void RefreshDir_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) => { RefreshNode(node); });
        }

        private void RenameFile_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) =>
            {
                if (!node.IsEditing) { node.BeginEdit(); }
            });
        }

        private void DeleteFile_Click(object sender, EventArgs e)
        {
            VerifyMenuItem(sender, (node, remote) =>
            {
                if (MessageBox.Show("Are you sure you want to delete file " + FullRemotePath(node) + " from the remote host?", "Confirm remote delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    var p = NewPLINK();
                    using (new WaitCursor())
                    {
                        p.DeleteFile(FullRemotePath(node));
                    }
                    if (p.Success)
                    {
                        node.Remove();
                    }
                    else
                    {
                        MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            });
        }

        private void PasteIntoDir_Click(object sender, EventArgs e)
        {
            // Pastes into this directory and then re-lists it.
            VerifyMenuItem(sender, (node, remote) => { PasteFileStructure(() => { RefreshNode(node); }, node); });
        }
        #endregion

        #region Treeview context menu

        /// <summary>
        /// Run after a remote change succeeds, to bring the tree back in line with the host.
        /// </summary>
        private delegate void UpdateWhenDone();

        /// <summary>
        /// A item in the context strip menu was clicked. Perform action and the content of the treeview!
        /// </summary>
        private void treeContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // This strip is the tree-wide menu, so every action targets CurrentRoot and updates by
            // re-running the root listing.
            if (e.ClickedItem == this.treeCMUploadFiles)
            {
                UploadFiles(this.CurrentRoot, this.treeViewRemote.Nodes, () => { this.runToolStripButton.PerformClick(); });
            }
            else if (e.ClickedItem == this.treeCMUploadDir)
            {
                UploadDir(this.CurrentRoot, this.treeViewRemote.Nodes, () => { this.runToolStripButton.PerformClick(); });
            }
            else if (e.ClickedItem == this.treeCMNewDir)
            {
                CreateSubDir(this.CurrentRoot, () => { this.runToolStripButton.PerformClick(); });
            }
            else if (e.ClickedItem == this.treeCMPaste)
            {
                PasteFileStructure(() => { this.runToolStripButton.PerformClick(); }, null);
            }
            else if (e.ClickedItem == this.treeCMRefresh)
            {
                this.runToolStripButton.PerformClick();
            }
        }

        private void treeContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Paste is enabled only while the clipboard holds a file drop list with at least one
            // entry.
            this.treeCMPaste.Enabled = (Clipboard.GetFileDropList() != null && Clipboard.GetFileDropList().Count > 0);
        }
        #endregion

        #region Treeview drag drop

        /// <summary>
        /// Paste object from windows clipboard into the selected node
        /// </summary>
        private void treeViewRemote_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V && this.treeViewRemote.SelectedNode != null && (this.treeViewRemote.SelectedNode.Tag as PLINK.RemoteHostFile).isDirectory)
            {
                // This pastes into the selected folder and then refreshes that node. A selected
                // file takes no paste, as a file node takes no drop.
                PasteFileStructure(() => { this.RefreshNode(this.treeViewRemote.SelectedNode); }, this.treeViewRemote.SelectedNode);
            }
        }

        private void treeViewRemote_DragEnter(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Any file drop is accepted on entry; DragOver then narrows the effect by the node
                // under the pointer.
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeViewRemote_DragOver(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The event gives screen coordinates, so they are turned into tree coordinates
                // before hit-testing.
                var p = this.treeViewRemote.PointToClient(new Point(e.X, e.Y));
                var node = this.treeViewRemote.GetNodeAt(p.X, p.Y);
                if (node != null && node.Tag != null && node.Tag is PLINK.RemoteHostFile && (node.Tag as PLINK.RemoteHostFile).isDirectory)
                {
                    // Moving to a different directory restarts the hover timer; staying on the
                    // same one for over 400 ms expands and selects it, e.g. entering at 0 ms and
                    // still being there at 450 ms opens it.
                    if (node != _dropTarget)
                    {
                        _dropTarget = node;
                        _dropStartTime = DateTime.Now;
                    }
                    else if ((DateTime.Now - _dropStartTime).TotalMilliseconds > 400)
                    {
                        using (new TopMostForm(this))
                        {
                            node.Expand();
                            if (this.treeViewRemote.SelectedNode != node)
                            {
                                this.treeViewRemote.SelectedNode = node;
                            }
                        }
                    }
                    // Directories accept the drop.
                    e.Effect = DragDropEffects.All;
                }
                else
                {
                    // Empty tree area accepts the drop, which then goes to the root; a file node
                    // refuses it.
                    if (node == null) { e.Effect = DragDropEffects.All; }
                    else { e.Effect = DragDropEffects.None; }
                }
            }
        }

        private void treeViewRemote_DragDrop(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                List<string> files = new List<string>((string[])e.Data.GetData(DataFormats.FileDrop));
                var p = this.treeViewRemote.PointToClient(new Point(e.X, e.Y));
                using (new TopMostForm(this))
                {
                    // The node under the drop point is the target; null means the root, re-listed
                    // by the run button afterwards.
                    var node = this.treeViewRemote.GetNodeAt(p.X, p.Y);
                    UploadLocalFileStructure(files, () => { if (node != null) { RefreshNode(node); } else { runToolStripButton.PerformClick(); } }, node);
                }
            }
        }
        #endregion

        #region Remote file operations

        private void UploadFiles(string fullRemotePath, TreeNodeCollection nodes, UpdateWhenDone callback)
        {
            var d = new OpenFileDialog();
            d.Filter = "All files (*.*)|*.*";
            d.Multiselect = true;
            if (d.ShowDialog() == DialogResult.OK)
            {
                foreach (string file in d.FileNames)
                {
                    // Existing entries are looked up by name among the target's direct children
                    // only, as already shown in the tree.
                    TreeNode[] nns = nodes.Find(new FileInfo(file).Name, false);
                    // A file the user declines is skipped and the loop goes on with the next one.
                    if (nns == null || nns.Length == 0 || MessageBox.Show("Remote file " + FullRemotePath(nns[0]) + " already exists!\r\n\r\nAre you sure you want to overwrite it with local file " + file + "?", "Confirm overwrite remote file", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        var p = NewPSCP();
                        using (new WaitCursor())
                        {
                            p.UploadFile(file, fullRemotePath);
                        }
                        if (!p.Success)
                        {
                            MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // The first failure ends the loop without the callback, so files after
                            // it are not sent and the tree is not re-listed.
                            return;
                        }
                    }
                }
                // Runs after the loop even when every file was declined.
                if (callback != null) { callback(); }
            }
        }

        private void UploadDir(string fullRemotePath, TreeNodeCollection nodes, UpdateWhenDone callback)
        {
            var d = new FolderBrowserDialog();
            d.Description = "Select local directory to be uploaded to " + fullRemotePath;
            if (_folderBrowserDialogCachedFolder != null && Directory.Exists(_folderBrowserDialogCachedFolder))
            {
                d.SelectedPath = _folderBrowserDialogCachedFolder;
            }

            if (d.ShowDialog() == DialogResult.OK)
            {
                _folderBrowserDialogCachedFolder = d.SelectedPath;
                // FileInfo.Name gives the last segment of the chosen folder, e.g. C:\data\logs
                // gives logs, which is looked up among the target's children.
                TreeNode[] nns = nodes.Find(new FileInfo(d.SelectedPath).Name, false);
                if (nns == null || nns.Length == 0 || MessageBox.Show("The remote directory " + FullRemotePath(nns[0]) + " already exists!\r\n\r\nAre you sure you want to overwrite (merge) it with the local directory " + d.SelectedPath + "?", "Confirm overwrite directory", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    var p = NewPSCP();
                    using (new WaitCursor())
                    {
                        p.UploadDirectory(d.SelectedPath, fullRemotePath);
                    }
                    if (p.Success)
                    {
                        // The callback only runs on success, so a failed upload leaves the tree as
                        // it was.
                        if (callback != null) { callback(); }
                    }
                    else
                    {
                        MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void CreateSubDir(string fullRemotePath, UpdateWhenDone callback)
        {
            var form = new FormNewDir();
            // The dialog shows this parent; the value read back after OK is the one passed to
            // CreateDirectory.
            form.parentDir = fullRemotePath;
            if (form.ShowDialog() == DialogResult.OK)
            {
                var p = NewPLINK();
                using (new WaitCursor())
                {
                    p.CreateDirectory(form.parentDir, form.dirName, false);
                }
                if (p.Success)
                {
                    if (callback != null) { callback(); }
                }
                else
                {
                    MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void PasteFileStructure(UpdateWhenDone callback, TreeNode node = null)
        {
            if (Clipboard.GetFileDropList() != null && Clipboard.GetFileDropList().Count > 0)
            {
                List<string> dropped = new List<string>();
                // Copies the clipboard's string collection into a list so it can share the
                // drag-and-drop upload path.
                foreach (string obj in Clipboard.GetFileDropList()) { dropped.Add(obj); }
                UploadLocalFileStructure(dropped, callback, node);
            }
        }

        private void UploadLocalFileStructure(List<string> fileStructures, UpdateWhenDone callback, TreeNode targetNode = null)
        {
            // With no target node the upload goes to the root path from the grid.
            string remoteDirectory = (targetNode != null ? FullRemotePath(targetNode) : this.CurrentRoot);
            if (fileStructures.Count > 0 && MessageBox.Show("Are you sure you want to upload " + String.Join(", ", fileStructures.ToArray()) + " to directory " + remoteDirectory + "?", "Confirm upload", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                using (new WaitCursor())
                {
                    foreach (string file in fileStructures)
                    {
                        // Each path gets its own PSCP, so Success and ErrorMessage describe only
                        // that path's transfer.
                        var p = this.NewPSCP();
                        // Directories and files go through different PSCP calls; a path that is
                        // neither gets no upload call.
                        if (Directory.Exists(file)) { p.UploadDirectory(file, remoteDirectory); }
                        else if (File.Exists(file)) { p.UploadFile(file, remoteDirectory); }
                        if (!p.Success)
                        {
                            MessageBox.Show(p.ErrorMessage, "Remote host error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // The first failure stops the remaining paths, but those already sent
                            // stay on the host.
                            break;
                        }
                    }
                }
                // Unlike UploadFiles, the callback runs even after a failure, so the tree is
                // re-listed whenever the upload was confirmed.
                if (callback != null) { callback(); }
            }
        }
        #endregion
    }
}
