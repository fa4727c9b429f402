namespace AlrizoPlugIns
{
    partial class frmEnrollment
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEnrollment));
            this.enrollmentControl = new DPFP.Gui.Enrollment.EnrollmentControl();
            this.btnAceptar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // enrollmentControl
            // 
            resources.ApplyResources(this.enrollmentControl, "enrollmentControl");
            this.enrollmentControl.EnrolledFingerMask = 0;
            this.enrollmentControl.MaxEnrollFingerCount = 10;
            this.enrollmentControl.Name = "enrollmentControl";
            this.enrollmentControl.ReaderSerialNumber = "00000000-0000-0000-0000-000000000000";
            this.enrollmentControl.OnDelete += new DPFP.Gui.Enrollment.EnrollmentControl._OnDelete(this.enrollmentControl_OnDelete);
            this.enrollmentControl.OnEnroll += new DPFP.Gui.Enrollment.EnrollmentControl._OnEnroll(this.enrollmentControl_OnEnroll);
            this.enrollmentControl.OnReaderDisconnect += new DPFP.Gui.Enrollment.EnrollmentControl._OnReaderDisconnect(this.enrollmentControl_OnReaderDisconnect);
            this.enrollmentControl.OnCancelEnroll += new DPFP.Gui.Enrollment.EnrollmentControl._OnCancelEnroll(this.enrollmentControl_OnCancelEnroll);
            // 
            // btnAceptar
            // 
            resources.ApplyResources(this.btnAceptar, "btnAceptar");
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            // 
            // frmEnrollment
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.enrollmentControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmEnrollment";
            this.ResumeLayout(false);

        }

        #endregion

        private DPFP.Gui.Enrollment.EnrollmentControl enrollmentControl;
        private System.Windows.Forms.Button btnAceptar;
    }
}
