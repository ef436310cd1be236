using System;
using System.Windows.Forms;

namespace PriteNo
{
    /// <summary>
    /// Offers the newer version found by the update check: Install or Ignore.
    /// </summary>
    public partial class FormUpdateApp : Form
    {
        public FormUpdateApp()
        {
            InitializeComponent();
            // Reset before the window is shown, so closing it without pressing either button
            // leaves ACTION_UNKNOWN instead of an earlier choice.
            UTIL.AppUpdate_SelectedUpdateAction = ApplicationUpdateActions.ACTION_UNKNOWN;
            labelCurrentVersion.Text = "Current Version: " + UTIL.GetAppVersionString();
            labelOfferedVersion.Text = "New Version: " + UTIL.AppUpdate_OfferedVersion;
        }

        private void ButtonInstall_Click(object sender, EventArgs e)
        {
            UTIL.AppUpdate_SelectedUpdateAction = ApplicationUpdateActions.ACTION_INSTALL_UPDATE;
            Close();
        }

        private void ButtonIgnore_Click(object sender, EventArgs e)
        {
            UTIL.AppUpdate_SelectedUpdateAction = ApplicationUpdateActions.ACTION_IGNORE_UPDATE;
            Close();
        }
    }
}
