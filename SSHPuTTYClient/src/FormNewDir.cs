using System.Windows.Forms;

namespace SSHPuTTY.Client
{
    /// <summary>
    /// Shows the parent folder and asks for the name of the new folder to create in it.
    /// </summary>
    public partial class FormNewDir : Form
    {
        public string parentDir
        {
            get { return labelParentDir.Text; }
            set { labelParentDir.Text = value; }
        }

        public string dirName
        {
            get { return textBoxDirName.Text; }
        }

        public FormNewDir()
        {
            InitializeComponent();
        }
    }
}
