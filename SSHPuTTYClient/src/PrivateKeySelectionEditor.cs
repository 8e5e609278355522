/*
 * Two file selection editors that each prepend one file type, .ppk private keys or .exe programs,
 * ahead of the filter entries FileSelectionEditor supplies.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace SSHPuTTY.Client
{
    public class PrivateKeySelectionEditor : FileSelectionEditor
    {
        public override string Filter() 
        {
            return "Private Key Files (*.ppk)|*.ppk|" + base.Filter();
        }
    }

    public class ProgramSelectionEditor : FileSelectionEditor
    {
        public override string Filter()
        {
            return "Program Files (*.exe)|*.exe|" + base.Filter();
        }
    }
}
