using System.Drawing;
using System.Windows.Forms;

namespace PriteNo
{
    partial class FormUpdateApp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            labelCurrentVersion = new Label();
            labelOfferedVersion = new Label();
            buttonInstall = new Button();
            buttonIgnore = new Button();
            SuspendLayout();
            // 
            // labelCurrentVersion
            // 
            labelCurrentVersion.Location = new Point(12, 12);
            labelCurrentVersion.Name = "labelCurrentVersion";
            labelCurrentVersion.Size = new Size(300, 23);
            // 
            // labelOfferedVersion
            // 
            labelOfferedVersion.Location = new Point(12, 40);
            labelOfferedVersion.Name = "labelOfferedVersion";
            labelOfferedVersion.Size = new Size(300, 23);
            // 
            // buttonInstall
            // 
            buttonInstall.BackColor = Color.Lime;
            buttonInstall.Location = new Point(12, 75);
            buttonInstall.Name = "buttonInstall";
            buttonInstall.Size = new Size(140, 27);
            buttonInstall.Text = "Install Update";
            buttonInstall.Click += ButtonInstall_Click;
            // 
            // buttonIgnore
            // 
            buttonIgnore.Location = new Point(172, 75);
            buttonIgnore.Name = "buttonIgnore";
            buttonIgnore.Size = new Size(140, 27);
            buttonIgnore.Text = "Ignore";
            buttonIgnore.Click += ButtonIgnore_Click;
            // 
            // FormUpdateApp
            // 
            ClientSize = new Size(324, 114);
            Controls.Add(labelCurrentVersion);
            Controls.Add(labelOfferedVersion);
            Controls.Add(buttonInstall);
            Controls.Add(buttonIgnore);
            Name = "FormUpdateApp";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "PriteNo - Update Available";
            ResumeLayout(false);
        }

        #endregion
        private Label labelCurrentVersion;
        private Label labelOfferedVersion;
        private Button buttonInstall;
        private Button buttonIgnore;
    }
}
