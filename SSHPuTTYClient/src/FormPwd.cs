using System;
using System.Windows.Forms;

namespace SSHPuTTY.Client
{
    /// <summary>
    /// Asks for the remote user's password. OK puts it into Config.pwd, Cancel leaves Config alone.
    /// </summary>
    public partial class FormPwd : Form
    {
        public Configuration Config { get; set; }

        public FormPwd()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Config.pwd = textBoxPwd.Text;
        }
    }
}
