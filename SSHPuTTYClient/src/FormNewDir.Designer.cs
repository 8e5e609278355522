namespace SSHPuTTY.Client
{
    partial class FormNewDir
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelParent = new System.Windows.Forms.Label();
            this.labelParentDir = new System.Windows.Forms.Label();
            this.labelDirName = new System.Windows.Forms.Label();
            this.textBoxDirName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelParent
            // 
            this.labelParent.AutoSize = true;
            this.labelParent.Location = new System.Drawing.Point(12, 15);
            this.labelParent.Name = "labelParent";
            this.labelParent.Size = new System.Drawing.Size(88, 13);
            this.labelParent.TabIndex = 0;
            this.labelParent.Text = "Parent directory:";
            // 
            // labelParentDir
            // 
            this.labelParentDir.AutoEllipsis = true;
            this.labelParentDir.Location = new System.Drawing.Point(110, 15);
            this.labelParentDir.Name = "labelParentDir";
            this.labelParentDir.Size = new System.Drawing.Size(262, 13);
            this.labelParentDir.TabIndex = 1;
            // 
            // labelDirName
            // 
            this.labelDirName.AutoSize = true;
            this.labelDirName.Location = new System.Drawing.Point(12, 41);
            this.labelDirName.Name = "labelDirName";
            this.labelDirName.Size = new System.Drawing.Size(80, 13);
            this.labelDirName.TabIndex = 2;
            this.labelDirName.Text = "New directory:";
            // 
            // textBoxDirName
            // 
            this.textBoxDirName.Location = new System.Drawing.Point(110, 38);
            this.textBoxDirName.Name = "textBoxDirName";
            this.textBoxDirName.Size = new System.Drawing.Size(262, 20);
            this.textBoxDirName.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(216, 70);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 70);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            // 
            // FormNewDir
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 105);
            this.Controls.Add(this.labelParent);
            this.Controls.Add(this.labelParentDir);
            this.Controls.Add(this.labelDirName);
            this.Controls.Add(this.textBoxDirName);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNewDir";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New remote directory";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelParent;
        private System.Windows.Forms.Label labelParentDir;
        private System.Windows.Forms.Label labelDirName;
        private System.Windows.Forms.TextBox textBoxDirName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
