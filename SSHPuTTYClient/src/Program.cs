/*
 * Starts the main window and defines the connection settings it edits, whose overridden properties
 * forward to the base class only to carry property grid names, descriptions, editors and
 * visibility. Construction prefers existing plink and pscp paths from user settings, then an
 * optional settings file is loaded. Loading and saving add one root element to the base XML, and
 * Save asks for a file name when none is set.
 */
using System.Windows.Forms;
using SSHPuTTY.Client.Properties;
using System.IO;
using SSHPuTTY;
using System.ComponentModel;

namespace SSHPuTTY.Client
{
    static class Program
    {
        /// <summary>
        /// Starts the main window; the first argument, if any, is the settings file to load.
        /// </summary>
        [System.STAThread]
        static void Main(string[] args)
        {
            // Styles and text rendering are set before FormMain is constructed, as these calls
            // must precede creating any window.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain() { SettingsFile = args.Length > 0 ? args[0] : null });
        }
    }

    public class Configuration : SSHPuTTY.Configuration
    {
        #region Application specific
        /// <summary>
        /// Backing field for the remote start folder, persisted as its own root XML element.
        /// </summary>
        protected string _root;

        /// <summary>
        /// Browsable(false) hides the executable paths from the property grid, so the user does not
        /// edit them there.
        /// </summary>
        [Browsable(false)]
        public override string pscp
        {
            get { return base.pscp; }
            set { base.pscp = value; }
        }

        [Browsable(false)]
        public override string plink
        {
            get { return base.plink; }
            set { base.plink = value; }
        }

        [DisplayName("Host IP address")]
        [Description("Remote host IP address, eg 192.168.0.110.")]
        public override string host
        {
            get { return base.host; }
            set { base.host = value; }
        }

        [DisplayName("Host port number")]
        [Description("Remote host port number, eg 8123. Default SSH port is 22.")]
        public override int port
        {
            get { return base.port; }
            set { base.port = value; }
        }

        [DisplayName("Username")]
        [Description("Remote host user to use when running plink/pscp, eg jdoe")]
        public override string user
        {
            get { return base.user; }
            set { base.user = value; }
        }

        [Browsable(false)]
        [Description ("Never saved to configuration file!")]
        public override string pwd
        {
            get { return base.pwd; }
            set { base.pwd = value; }
        }

        /// <summary>
        /// Editing this value in the grid opens a file selection whose filter lists .ppk files
        /// first.
        /// </summary>
        [Editor(typeof(PrivateKeySelectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayName("Private key file")]
        [Description("Path to private key file used for authentication, eg id_rsa.ppk. If left empty, user will be prompted for a password when connecting to host.")]
        public override string ppk
        {
            get { return base.ppk; }
            set { base.ppk = value; }
        }

        [Description("This is the path on the remote host to start browsing from, eg /home/jdoe")]
        [DisplayName("Host root folder")]
        public string root
        {
            get { return _root; }
            set { _root = value; }
        }
        #endregion

        public Configuration()
        {
            // due to changes in the default settings in older versions,
            // reload settings pscp and plink from the user application settings.
            if (!string.IsNullOrEmpty(Settings.Default.plink) && File.Exists(Settings.Default.plink))
            {
                plink = Settings.Default.plink;
            }
            if (!string.IsNullOrEmpty(Settings.Default.pscp) && File.Exists(Settings.Default.pscp))
            {
                pscp = Settings.Default.pscp;
            }

        }

        public Configuration(string settingsFile)
            : this()
        {
            // Runs after the parameterless constructor, so whatever Load assigns replaces values
            // taken from user settings.
            Load(settingsFile);
        }

        /// <summary>
        /// If private key is not found, and no password is setup
        /// </summary>
        public bool PromptForPassword()
        {
            // File.Exists is false for a null or empty path, so an unset ppk with an empty pwd
            // gives true, while an existing key file gives false whatever pwd holds.
            return !File.Exists(ppk) && string.IsNullOrEmpty(pwd);
        }

        public bool IsValid()
        {
            // Port and ppk are not checked; both executables present but an empty root is still
            // invalid.
            return    File.Exists(plink)
                    && File.Exists(pscp)
                    && !string.IsNullOrEmpty(root)
                    && !string.IsNullOrEmpty(user)
                    && !string.IsNullOrEmpty(host);
        }

        protected override void LoadSettings(System.Xml.XmlDocument doc)
        {
            base.LoadSettings(doc);
            // The XPath //root matches a root element at any depth.
            root = ValueOf(doc, "//root", null);
        }

        public override void Save()
        {
            // If the dialog is cancelled the path stays empty and base.Save still runs.
            if (string.IsNullOrEmpty(_settingsFile))
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Title = "Save settings as file";
                fileDialog.Filter = "Xml files (*.xml)|*.xml";

                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _settingsFile = fileDialog.FileName;
                }
                fileDialog.Dispose();
            }

            base.Save();
        }

        protected override void SaveSettings(System.Xml.XmlElement settings)
        {
            base.SaveSettings(settings);

            // AppendChild returns the new element, so its text is set in one expression matching
            // the //root lookup.
            settings.AppendChild(settings.OwnerDocument.CreateElement("root")).InnerText = root;
        }
    }
}
