using System.IO;
using System.Xml;

namespace SSHPuTTY
{
    /// <summary>
    /// just a sample configuration structure to serialize as xml.
    /// all properties are virtual allowing your to override for
    /// different configuration policies, or you can use instances.
    /// </summary>
    public class Configuration
    {
        // default configuration data.
        public static int SSH_DEFAULT_PORT = 22;

        /// <summary>
        /// relative paths are resolved against the working directory of the host process, not this
        /// file.
        /// </summary>
        protected string _pscp = "./pscp.exe";
        protected string _plink = "./plink.exe";
        protected string _settingsFile;
        /// <summary>
        /// stays at the default until loaded or set.
        /// </summary>
        protected int    _port = SSH_DEFAULT_PORT;
        protected string _ppk;
        protected string _host;
        protected string _user;
        protected string _pwd;


        public Configuration()
        {
        }

        /// <summary>
        /// a file that does not exist is skipped, leaving the defaults and no file for Save.
        /// </summary>
        public Configuration(string settingsFile)
            : this()
        {
            Load(settingsFile);
        }


        /// <summary>
        /// full pathed name of the pscp executable
        /// </summary>
        public virtual string pscp { get { return _pscp; } set { _pscp = value; } }

        /// <summary>
        /// full pathed name of the plink executable
        /// </summary>
        public virtual string plink { get {return _plink; } set { _plink = value; } }

        /// <summary>
        /// private key file (.ppk) used to authenticate the user to connect with.
        /// leave empty if you like to use other authentication schemes.
        /// You can generate this file using puttygen.
        /// </summary>
        public virtual string ppk { get { return _ppk; } set { _ppk = value; } }

        /// <summary>
        /// the name or address of the remote machine to connect to
        /// </summary>
        public virtual string host { get { return _host; } set { _host = value; } }

        /// <summary>
        /// the remote machine port. default is whatever SSH_DEFAULT_PORT equals to, often 22
        /// </summary>
        public virtual int port { get { return _port; } set { _port = value; } }

        /// <summary>
        /// the user of the remote machine credits to your connect with
        /// </summary>
        public virtual string user { get { return _user; } set { _user = value; } }

        /// <summary>
        /// the assigned password of the remote machine account to positively identifiy with
        /// </summary>
        public virtual string pwd { get { return _pwd; } set { _pwd = value; } }


        public override string ToString()
        {
            return (user ?? "") + "@" + (host ?? "") + (port != SSH_DEFAULT_PORT ? ":" + port.ToString() : "");
        }

        /// <summary>
        /// deserialize 'file' to these properties.
        /// </summary>
        public virtual void Load(string settingsFile)
        {
            // only an existing file is remembered, so Save after loading a missing file writes
            // nothing.
            if (File.Exists(settingsFile))
            {
                _settingsFile = settingsFile;
                XmlDocument doc = new XmlDocument();
                // malformed XML throws here, before any property changes.
                doc.Load(_settingsFile);
                LoadSettings(doc);
            }
        }

        /// <summary>
        /// serializes these properties to the original file, if any.
        /// </summary>
        public virtual void Save()
        {
            // without a loaded file there is nowhere to save, and the call does nothing.
            if (!string.IsNullOrEmpty(_settingsFile)) 
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                doc.AppendChild(doc.CreateElement("settings"));
                // the password is not written, so a saved file never holds it.
                SaveSettings(doc.DocumentElement);
                doc.Save(_settingsFile);
            }
        }

        /// <summary>
        /// deserialize anything worthy from xml setting (xml format loaded in doc)
        /// </summary>
        protected virtual void LoadSettings(XmlDocument doc)
        {
            // the XPath //name matches the first element with that name at any depth, not only
            // under settings.
            host = ValueOf(doc, "//host", null);
            // a missing port falls back to the default; a present but non-numeric value throws.
            port = int.Parse(ValueOf(doc, "//port", SSH_DEFAULT_PORT.ToString()));
            user = ValueOf(doc, "//user", null);
            // pwd is not read, so it must be set in code.
            ppk  = ValueOf(doc, "//ppk", null);
        }

        protected string ValueOf(XmlDocument doc, string xpath, string fallback=null)
        {
            XmlNode  x = doc.SelectSingleNode(xpath);
            // an empty element gives an empty string, not the fallback.
            return x != null && x.InnerText != null ? x.InnerText : fallback;
        }

        /// <summary>
        /// serializes anything worthy to xml
        /// </summary>
        protected virtual void SaveSettings(XmlElement settings)
        {
            // a null property becomes an empty element, which reads back as an empty string.
            settings.AppendChild(settings.OwnerDocument.CreateElement("host")).InnerText = host;
            settings.AppendChild(settings.OwnerDocument.CreateElement("port")).InnerText = port.ToString();
            settings.AppendChild(settings.OwnerDocument.CreateElement("user")).InnerText = user;
            settings.AppendChild(settings.OwnerDocument.CreateElement("ppk")).InnerText  = ppk;
        }
    }
}
