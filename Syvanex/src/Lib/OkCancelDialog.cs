/*
 * Builds a fixed dialog whose OK and Cancel buttons close it through their DialogResult values,
 * with its settings section name set in InitializeComponent.
 */
using SYVANEX.Lib;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syvanex.Lib
{
	/// <summary>
	/// Fixed dialog with OK and Cancel buttons, saved through the shared INI file under a fixed
	/// section name.
	/// </summary>
	public class OkCancelDialog : FormWithIniSettings
	{
		private IContainer components;
		public Button okButton;
		public Button cancelButton;

		public OkCancelDialog()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The anchors keep OK at the bottom left and Cancel at the bottom right if the client size
		/// changes.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.okButton.Location = new System.Drawing.Point(55, 227);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "ОК";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(155, 227);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Отмена";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// OkCancelDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OkCancelDialog";
			this.SectionName = "DesignerFrame.OverlayControl.OkCancelDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "OkCancelDialog";
			this.ResumeLayout(false);

		}
	}
}
