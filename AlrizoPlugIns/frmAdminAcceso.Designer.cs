namespace AlrizoPlugIns
{
    partial class frmAdminAcceso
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
            this.components = new System.ComponentModel.Container();
            this.grpBoxFechaHora = new System.Windows.Forms.GroupBox();
            this.dtPickFecha = new System.Windows.Forms.DateTimePicker();
            this.dtPickTime = new System.Windows.Forms.DateTimePicker();
            this.lstBoxRegistrosExistentes = new System.Windows.Forms.ListBox();
            this.grpBoxRegistrosExistentes = new System.Windows.Forms.GroupBox();
            this.btnGuardar = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.grpBoxFechaHora.SuspendLayout();
            this.grpBoxRegistrosExistentes.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxFechaHora
            // 
            this.grpBoxFechaHora.Controls.Add(this.dtPickFecha);
            this.grpBoxFechaHora.Controls.Add(this.dtPickTime);
            this.grpBoxFechaHora.Location = new System.Drawing.Point(195, 16);
            this.grpBoxFechaHora.Name = "grpBoxFechaHora";
            this.grpBoxFechaHora.Size = new System.Drawing.Size(285, 129);
            this.grpBoxFechaHora.TabIndex = 11;
            this.grpBoxFechaHora.TabStop = false;
            this.grpBoxFechaHora.Text = "Fecha y Hora:";
            this.grpBoxFechaHora.MouseHover += new System.EventHandler(this.frmAdminAcceso_MouseHover);
            // 
            // dtPickFecha
            // 
            this.dtPickFecha.Location = new System.Drawing.Point(24, 31);
            this.dtPickFecha.MaxDate = new System.DateTime(2011, 12, 22, 0, 0, 0, 0);
            this.dtPickFecha.Name = "dtPickFecha";
            this.dtPickFecha.Size = new System.Drawing.Size(238, 20);
            this.dtPickFecha.TabIndex = 2;
            this.dtPickFecha.Value = new System.DateTime(2011, 12, 22, 0, 0, 0, 0);
            this.dtPickFecha.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAdminAcceso_MouseMove);
            // 
            // dtPickTime
            // 
            this.dtPickTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtPickTime.Location = new System.Drawing.Point(91, 84);
            this.dtPickTime.Name = "dtPickTime";
            this.dtPickTime.ShowUpDown = true;
            this.dtPickTime.Size = new System.Drawing.Size(111, 20);
            this.dtPickTime.TabIndex = 1;
            this.dtPickTime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAdminAcceso_MouseMove);
            // 
            // lstBoxRegistrosExistentes
            // 
            this.lstBoxRegistrosExistentes.FormattingEnabled = true;
            this.lstBoxRegistrosExistentes.Location = new System.Drawing.Point(13, 23);
            this.lstBoxRegistrosExistentes.Name = "lstBoxRegistrosExistentes";
            this.lstBoxRegistrosExistentes.Size = new System.Drawing.Size(134, 212);
            this.lstBoxRegistrosExistentes.TabIndex = 0;
            this.lstBoxRegistrosExistentes.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAdminAcceso_MouseMove);
            // 
            // grpBoxRegistrosExistentes
            // 
            this.grpBoxRegistrosExistentes.Controls.Add(this.lstBoxRegistrosExistentes);
            this.grpBoxRegistrosExistentes.Location = new System.Drawing.Point(12, 7);
            this.grpBoxRegistrosExistentes.Name = "grpBoxRegistrosExistentes";
            this.grpBoxRegistrosExistentes.Size = new System.Drawing.Size(163, 253);
            this.grpBoxRegistrosExistentes.TabIndex = 10;
            this.grpBoxRegistrosExistentes.TabStop = false;
            this.grpBoxRegistrosExistentes.Text = "Registros Existentes:";
            this.grpBoxRegistrosExistentes.MouseHover += new System.EventHandler(this.frmAdminAcceso_MouseHover);
            // 
            // btnGuardar
            // 
            this.btnGuardar.Location = new System.Drawing.Point(381, 230);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new System.Drawing.Size(75, 25);
            this.btnGuardar.TabIndex = 9;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.UseVisualStyleBackColor = true;
            this.btnGuardar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAdminAcceso_MouseMove);
            this.btnGuardar.Click += new System.EventHandler(this.btnGuardar_Click);
            this.btnGuardar.MouseHover += new System.EventHandler(this.frmAdminAcceso_MouseHover);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 269);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(498, 22);
            this.statusStrip.TabIndex = 12;
            this.statusStrip.Text = "statusStrip";
            this.statusStrip.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAdminAcceso_MouseMove);
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // frmAdminAcceso
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 291);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.grpBoxFechaHora);
            this.Controls.Add(this.grpBoxRegistrosExistentes);
            this.Controls.Add(this.btnGuardar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdminAcceso";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Digital Persona Administration";
            this.Load += new System.EventHandler(this.frmAdmin_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAdminAcceso_MouseMove);
            this.MouseHover += new System.EventHandler(this.frmAdminAcceso_MouseHover);
            this.grpBoxFechaHora.ResumeLayout(false);
            this.grpBoxRegistrosExistentes.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpBoxFechaHora;
        private System.Windows.Forms.DateTimePicker dtPickFecha;
        private System.Windows.Forms.DateTimePicker dtPickTime;
        private System.Windows.Forms.ListBox lstBoxRegistrosExistentes;
        private System.Windows.Forms.GroupBox grpBoxRegistrosExistentes;
        private System.Windows.Forms.Button btnGuardar;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    }
}
