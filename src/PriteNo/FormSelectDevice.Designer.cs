using System.Drawing;
using System.Windows.Forms;

namespace PriteNo
{
    partial class FormSelectDevice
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
            components = new System.ComponentModel.Container();
            serialPort1 = new System.IO.Ports.SerialPort(components);
            labelStatus = new Label();
            listDevices = new ListBox();
            buttonRescan = new Button();
            buttonAGTransmitter = new Button();
            buttonFT = new Button();
            buttonExit = new Button();
            listOutput = new ListBox();
            SuspendLayout();
            // 
            // labelStatus
            // 
            labelStatus.Location = new Point(12, 9);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(560, 23);
            // 
            // listDevices
            // 
            listDevices.Location = new Point(12, 35);
            listDevices.Name = "listDevices";
            listDevices.Size = new Size(430, 120);
            // 
            // buttonRescan
            // 
            buttonRescan.Location = new Point(452, 35);
            buttonRescan.Name = "buttonRescan";
            buttonRescan.Size = new Size(120, 27);
            buttonRescan.Text = "Rescan";
            buttonRescan.Click += ButtonRescan_Click;
            // 
            // buttonAGTransmitter
            // 
            buttonAGTransmitter.BackColor = Color.Lime;
            buttonAGTransmitter.Location = new Point(452, 70);
            buttonAGTransmitter.Name = "buttonAGTransmitter";
            buttonAGTransmitter.Size = new Size(120, 27);
            buttonAGTransmitter.Text = "AG Transmitter";
            buttonAGTransmitter.Click += ButtonAGTransmitter_Click;
            // 
            // buttonFT
            // 
            buttonFT.BackColor = Color.Lime;
            buttonFT.Location = new Point(452, 100);
            buttonFT.Name = "buttonFT";
            buttonFT.Size = new Size(120, 27);
            buttonFT.Text = "FT";
            buttonFT.Click += ButtonFT_Click;
            // 
            // buttonExit
            // 
            buttonExit.BackColor = Color.Red;
            buttonExit.Location = new Point(452, 130);
            buttonExit.Name = "buttonExit";
            buttonExit.Size = new Size(120, 27);
            buttonExit.Text = "Exit";
            buttonExit.Click += ButtonExit_Click;
            // 
            // listOutput
            // 
            listOutput.Location = new Point(12, 165);
            listOutput.Name = "listOutput";
            listOutput.Size = new Size(560, 95);
            // 
            // FormSelectDevice
            // 
            ClientSize = new Size(584, 272);
            Controls.Add(labelStatus);
            Controls.Add(listDevices);
            Controls.Add(buttonRescan);
            Controls.Add(buttonAGTransmitter);
            Controls.Add(buttonFT);
            Controls.Add(buttonExit);
            Controls.Add(listOutput);
            Name = "FormSelectDevice";
            StartPosition = FormStartPosition.CenterScreen;
            Shown += FormSelectDevice_Shown;
            ResumeLayout(false);
        }

        #endregion
        private System.IO.Ports.SerialPort serialPort1;
        private Label labelStatus;
        private ListBox listDevices;
        private Button buttonRescan;
        private Button buttonAGTransmitter;
        private Button buttonFT;
        private Button buttonExit;
        private ListBox listOutput;
    }
}
