/*
 * A modal dialog that edits a shared status text and link. The caller sets _SStxt and _SSlnk
 * before showing it, and Load copies them into the boxes. Only OK copies the boxes back, so after
 * Cancel the properties keep the caller's values.
 */
using System;
using System.Windows.Forms;
namespace SXapp
{
    public partial class frmChgSS : Form
    {
        public frmChgSS()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shows the shared status the caller put in _SStxt and _SSlnk
        /// </summary>
        private void frmChgSS_Load(object sender, EventArgs e)
        {
            txtSStxt.Text = _SStxt;
            txtSSlnk.Text = _SSlnk;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            this._SStxt = txtSStxt.Text;
            this._SSlnk = txtSSlnk.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        public string _SStxt { get; set; }
        public string _SSlnk { get; set; }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
