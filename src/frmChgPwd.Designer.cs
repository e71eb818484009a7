using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
namespace SXapp
{
    partial class frmChgPwd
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
            this.lblPwdNew = new System.Windows.Forms.Label();
            this.txtPwdNew = new System.Windows.Forms.TextBox();
            this.txtPwdCurrent = new System.Windows.Forms.TextBox();
            this.lblCPwd = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPwdConfirm = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(184, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(106, 68);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblPwdNew
            // 
            this.lblPwdNew.AutoSize = true;
            this.lblPwdNew.Location = new System.Drawing.Point(14, 26);
            this.lblPwdNew.Name = "lblPwdNew";
            this.lblPwdNew.Size = new System.Drawing.Size(80, 13);
            this.lblPwdNew.TabIndex = 9;
            this.lblPwdNew.Text = "New password:";
            this.lblPwdNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPwdNew
            // 
            this.txtPwdNew.Location = new System.Drawing.Point(94, 24);
            this.txtPwdNew.MaxLength = 32;
            this.txtPwdNew.Name = "txtPwdNew";
            this.txtPwdNew.Size = new System.Drawing.Size(164, 20);
            this.txtPwdNew.TabIndex = 2;
            // 
            // txtPwdCurrent
            // 
            this.txtPwdCurrent.Location = new System.Drawing.Point(94, 2);
            this.txtPwdCurrent.MaxLength = 32;
            this.txtPwdCurrent.Name = "txtPwdCurrent";
            this.txtPwdCurrent.Size = new System.Drawing.Size(164, 20);
            this.txtPwdCurrent.TabIndex = 1;
            // 
            // lblCPwd
            // 
            this.lblCPwd.AutoSize = true;
            this.lblCPwd.Location = new System.Drawing.Point(2, 4);
            this.lblCPwd.Name = "lblCPwd";
            this.lblCPwd.Size = new System.Drawing.Size(93, 13);
            this.lblCPwd.TabIndex = 6;
            this.lblCPwd.Text = "Current Password:";
            this.lblCPwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Confirm Password:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPwdConfirm
            // 
            this.txtPwdConfirm.Location = new System.Drawing.Point(94, 46);
            this.txtPwdConfirm.MaxLength = 32;
            this.txtPwdConfirm.Name = "txtPwdConfirm";
            this.txtPwdConfirm.Size = new System.Drawing.Size(164, 20);
            this.txtPwdConfirm.TabIndex = 3;
            // 
            // frmChgPwd
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(261, 93);
            this.Controls.Add(this.txtPwdConfirm);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblPwdNew);
            this.Controls.Add(this.txtPwdNew);
            this.Controls.Add(this.txtPwdCurrent);
            this.Controls.Add(this.lblCPwd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmChgPwd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change SX Password";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmChgPwd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblPwdNew;
        private System.Windows.Forms.TextBox txtPwdNew;
        private System.Windows.Forms.TextBox txtPwdCurrent;
        private System.Windows.Forms.Label lblCPwd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPwdConfirm;
    }
}
