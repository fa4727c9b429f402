namespace AlrizoPlugIns
{
    partial class frmVerification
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblPrompt;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVerification));
            this.verificationControl = new DPFP.Gui.Verification.VerificationControl();
            this.lblReloj = new System.Windows.Forms.Label();
            this.timerReloj = new System.Windows.Forms.Timer(this.components);
            this.pnlCodigoAcceso = new System.Windows.Forms.Panel();
            this.txtCodigoAcceso = new System.Windows.Forms.TextBox();
            this.btnRegistrar = new System.Windows.Forms.Button();
            this.lblCodigoAcceso = new System.Windows.Forms.Label();
            lblPrompt = new System.Windows.Forms.Label();
            this.pnlCodigoAcceso.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            resources.ApplyResources(lblPrompt, "lblPrompt");
            lblPrompt.Name = "lblPrompt";
            lblPrompt.UseWaitCursor = true;
            // 
            // verificationControl
            // 
            this.verificationControl.Active = true;
            resources.ApplyResources(this.verificationControl, "verificationControl");
            this.verificationControl.Name = "verificationControl";
            this.verificationControl.ReaderSerialNumber = "00000000-0000-0000-0000-000000000000";
            this.verificationControl.TabStop = false;
            this.verificationControl.OnComplete += new DPFP.Gui.Verification.VerificationControl._OnComplete(this.verificationControl_OnComplete);
            // 
            // lblReloj
            // 
            resources.ApplyResources(this.lblReloj, "lblReloj");
            this.lblReloj.Name = "lblReloj";
            // 
            // timerReloj
            // 
            this.timerReloj.Interval = 1000;
            this.timerReloj.Tick += new System.EventHandler(this.timerReloj_Tick);
            // 
            // pnlCodigoAcceso
            // 
            this.pnlCodigoAcceso.Controls.Add(this.txtCodigoAcceso);
            this.pnlCodigoAcceso.Controls.Add(this.btnRegistrar);
            this.pnlCodigoAcceso.Controls.Add(this.lblCodigoAcceso);
            resources.ApplyResources(this.pnlCodigoAcceso, "pnlCodigoAcceso");
            this.pnlCodigoAcceso.Name = "pnlCodigoAcceso";
            // 
            // txtCodigoAcceso
            // 
            resources.ApplyResources(this.txtCodigoAcceso, "txtCodigoAcceso");
            this.txtCodigoAcceso.Name = "txtCodigoAcceso";
            this.txtCodigoAcceso.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCodigoAcceso_KeyPress);
            // 
            // btnRegistrar
            // 
            resources.ApplyResources(this.btnRegistrar, "btnRegistrar");
            this.btnRegistrar.Name = "btnRegistrar";
            this.btnRegistrar.UseVisualStyleBackColor = true;
            this.btnRegistrar.Click += new System.EventHandler(this.btnRegistrar_Click);
            // 
            // lblCodigoAcceso
            // 
            resources.ApplyResources(this.lblCodigoAcceso, "lblCodigoAcceso");
            this.lblCodigoAcceso.Name = "lblCodigoAcceso";
            // 
            // frmVerification
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlCodigoAcceso);
            this.Controls.Add(this.lblReloj);
            this.Controls.Add(lblPrompt);
            this.Controls.Add(this.verificationControl);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmVerification";
            this.Load += new System.EventHandler(this.frmVerification_Load);
            this.pnlCodigoAcceso.ResumeLayout(false);
            this.pnlCodigoAcceso.PerformLayout();
            this.ResumeLayout(false);
        }

        private DPFP.Gui.Verification.VerificationControl verificationControl;
        private System.Windows.Forms.Label lblReloj;
        private System.Windows.Forms.Timer timerReloj;
        private System.Windows.Forms.Panel pnlCodigoAcceso;
        private System.Windows.Forms.TextBox txtCodigoAcceso;
        private System.Windows.Forms.Button btnRegistrar;
        private System.Windows.Forms.Label lblCodigoAcceso;
    }
}
