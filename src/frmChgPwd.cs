/*
 * Dialog that collects the current, new and confirmation passwords. OK shows every validation
 * failure in one message and keeps the dialog open. If validation passes, OK copies the three
 * texts into public properties and closes with DialogResult.OK. Cancel empties those properties
 * and closes with DialogResult.Cancel, so callers read them after the dialog returns.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
namespace SXapp
{
    public partial class frmChgPwd : Form
    {
        public frmChgPwd()
        {
            InitializeComponent();
        }
        private void frmChgPwd_Load(object sender, EventArgs e)
        {
            // Masks all three boxes so typed characters display as ●.
            txtPwdConfirm.PasswordChar = '●';
            txtPwdCurrent.PasswordChar = '●';
            txtPwdNew.PasswordChar = '●';
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Messages accumulate, so new "ab" with confirmation "abc" reports both errors at
            // once.
            string szerr = "";
            if (txtPwdNew.Text.Length < 3)
            {
                szerr = szerr + "Password must have 3 chars or more" + Environment.NewLine;
            }
            if (txtPwdConfirm.Text != txtPwdNew.Text)
            {
                szerr = szerr + "New password and confirmation does not match" + Environment.NewLine;
            }
            if (szerr.Length > 0)
            {
                System.Windows.Forms.MessageBox.Show(szerr, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The current password is only stored here, not checked. If the dialog closes without
            // OK or Cancel, the properties keep their earlier values, which are null on a fresh
            // form.
            this._PwdCur = txtPwdCurrent.Text;
            this.NewPassword = txtPwdNew.Text;
            this.ConfirmPassword = txtPwdConfirm.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        public string _PwdCur { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Blanks the properties so a caller reading them after Cancel gets empty strings.
            _PwdCur = "";
            NewPassword = "";
            ConfirmPassword = "";
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
