using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace SSHPuTTY.Client
{
    /// <summary>
    /// Property grid editor that picks a file path through an OpenFileDialog filtered by Filter().
    /// </summary>
    public class FileSelectionEditor : UITypeEditor
    {
        public virtual string Filter()
        {
            return "All files (*.*)|*.*";
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = Filter();
                d.FileName = value as string;
                // A cancelled dialog keeps the old value.
                return d.ShowDialog() == DialogResult.OK ? d.FileName : value;
            }
        }
    }
}
