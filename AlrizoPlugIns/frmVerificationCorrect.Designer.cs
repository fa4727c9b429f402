namespace AlrizoPlugIns
{
    partial class frmVerificationCorrect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVerificationCorrect));
            this.lblHuellaVerificada = new System.Windows.Forms.Label();
            this.lblTituloEmpleado = new System.Windows.Forms.Label();
            this.lblCveEmpleado = new System.Windows.Forms.Label();
            this.pbFoto = new System.Windows.Forms.PictureBox();
            this.timerForm = new System.Windows.Forms.Timer(this.components);
            this.lblEmpleado = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbFoto)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHuellaVerificada
            // 
            this.lblHuellaVerificada.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblHuellaVerificada.Location = new System.Drawing.Point(32, 12);
            this.lblHuellaVerificada.Name = "lblHuellaVerificada";
            this.lblHuellaVerificada.Size = new System.Drawing.Size(215, 15);
            this.lblHuellaVerificada.TabIndex = 0;
            this.lblHuellaVerificada.Text = "Huella verificada.";
            this.lblHuellaVerificada.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTituloEmpleado
            // 
            this.lblTituloEmpleado.AutoSize = true;
            this.lblTituloEmpleado.Font = new System.Drawing.Font("Calibri", 10F);
            this.lblTituloEmpleado.Location = new System.Drawing.Point(58, 43);
            this.lblTituloEmpleado.Name = "lblTituloEmpleado";
            this.lblTituloEmpleado.Size = new System.Drawing.Size(68, 17);
            this.lblTituloEmpleado.TabIndex = 1;
            this.lblTituloEmpleado.Text = "Empleado:";
            // 
            // lblCveEmpleado
            // 
            this.lblCveEmpleado.AutoSize = true;
            this.lblCveEmpleado.Font = new System.Drawing.Font("Calibri", 10F, System.Drawing.FontStyle.Bold);
            this.lblCveEmpleado.Location = new System.Drawing.Point(132, 41);
            this.lblCveEmpleado.Name = "lblCveEmpleado";
            this.lblCveEmpleado.Size = new System.Drawing.Size(36, 17);
            this.lblCveEmpleado.TabIndex = 2;
            this.lblCveEmpleado.Text = "####";
            this.lblCveEmpleado.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbFoto
            // 
            this.pbFoto.Image = global::AlrizoPlugIns.Properties.Resources.User;
            this.pbFoto.Location = new System.Drawing.Point(23, 86);
            this.pbFoto.Name = "pbFoto";
            this.pbFoto.Size = new System.Drawing.Size(230, 208);
            this.pbFoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFoto.TabIndex = 3;
            this.pbFoto.TabStop = false;
            this.pbFoto.WaitOnLoad = true;
            // 
            // timerForm
            // 
            this.timerForm.Interval = 1000;
            this.timerForm.Tick += new System.EventHandler(this.timerForm_Tick);
            // 
            // lblEmpleado
            // 
            this.lblEmpleado.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblEmpleado.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold);
            this.lblEmpleado.Location = new System.Drawing.Point(15, 64);
            this.lblEmpleado.Name = "lblEmpleado";
            this.lblEmpleado.Size = new System.Drawing.Size(250, 19);
            this.lblEmpleado.TabIndex = 4;
            this.lblEmpleado.Text = "[NO ASIGNADO]";
            this.lblEmpleado.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmVerificationCorrect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 308);
            this.ControlBox = false;
            this.Controls.Add(this.lblEmpleado);
            this.Controls.Add(this.pbFoto);
            this.Controls.Add(this.lblCveEmpleado);
            this.Controls.Add(this.lblTituloEmpleado);
            this.Controls.Add(this.lblHuellaVerificada);
            this.Font = new System.Drawing.Font("Calibri", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVerificationCorrect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmVerificationCorrect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbFoto)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblHuellaVerificada;
        private System.Windows.Forms.Label lblTituloEmpleado;
        private System.Windows.Forms.Label lblCveEmpleado;
        private System.Windows.Forms.PictureBox pbFoto;
        private System.Windows.Forms.Timer timerForm;
        private System.Windows.Forms.Label lblEmpleado;
    }
}
