namespace Navigator
{
    partial class uc_NavItemForm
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
            this.SuspendLayout();
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "uc_NavItemForm";
            this.Size = new System.Drawing.Size(719, 396);
            this.ResumeLayout(false);
        }
    }
}
