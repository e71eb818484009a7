using System;
using System.Windows.Forms;
using System.Drawing;
namespace SXapp
{
    partial class frmChgSS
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblSSlnk = new System.Windows.Forms.Label();
            this.txtSSlnk = new System.Windows.Forms.TextBox();
            this.txtSStxt = new System.Windows.Forms.TextBox();
            this.lblSStxt = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(184, 46);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(106, 46);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblSSlnk
            // 
            this.lblSSlnk.AutoSize = true;
            this.lblSSlnk.Location = new System.Drawing.Point(14, 26);
            this.lblSSlnk.Name = "lblSSlnk";
            this.lblSSlnk.Size = new System.Drawing.Size(30, 13);
            this.lblSSlnk.TabIndex = 6;
            this.lblSSlnk.Text = "Link:";
            this.lblSSlnk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSSlnk
            // 
            this.txtSSlnk.Location = new System.Drawing.Point(50, 24);
            this.txtSSlnk.Name = "txtSSlnk";
            this.txtSSlnk.Size = new System.Drawing.Size(208, 20);
            this.txtSSlnk.TabIndex = 2;
            // 
            // txtSStxt
            // 
            this.txtSStxt.Location = new System.Drawing.Point(50, 2);
            this.txtSStxt.Name = "txtSStxt";
            this.txtSStxt.Size = new System.Drawing.Size(208, 20);
            this.txtSStxt.TabIndex = 1;
            // 
            // lblSStxt
            // 
            this.lblSStxt.AutoSize = true;
            this.lblSStxt.Location = new System.Drawing.Point(13, 4);
            this.lblSStxt.Name = "lblSStxt";
            this.lblSStxt.Size = new System.Drawing.Size(31, 13);
            this.lblSStxt.TabIndex = 5;
            this.lblSStxt.Text = "Text:";
            this.lblSStxt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmChgSS
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(261, 71);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblSSlnk);
            this.Controls.Add(this.txtSSlnk);
            this.Controls.Add(this.txtSStxt);
            this.Controls.Add(this.lblSStxt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmChgSS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Shared Status";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmChgSS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblSSlnk;
        private System.Windows.Forms.TextBox txtSSlnk;
        private System.Windows.Forms.TextBox txtSStxt;
        private System.Windows.Forms.Label lblSStxt;
    }
}
