/*
 * An About dialog that fills placeholder text in its caption and labels from the ConstantsBase
 * passed to its constructor. It shows an evaluation-expiry notice and opens a license document or
 * a web page on link clicks. The constructor stores the constants before InitializeComponent runs.
 * The Load handler then formats the designer-set templates, so the constants must be in place
 * before the form is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorleVo.Utilities.About
{
	/// <summary>
	/// Summary description for AboutForm.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read only in the Load handler, which uses its IsProductExpired, ExpiredDate,
		/// ProductName, ProductVersion and BuildDate, so it must be non-null by the time the form
		/// loads.
		/// </summary>
		public ConstantsBase _Constants=null;	
		/// <summary>
		/// Public, so a caller can point it elsewhere before the link is clicked; the path is
		/// handed to the shell as is.
		/// </summary>
		public string _EULAPath = System.Windows.Forms.Application.StartupPath+@"\LorleVo End User License Agreement.rtf";	
		/// <summary>
		/// Receives the expiry date formatted as full month name, two-digit day and four-digit
		/// year.
		/// </summary>
		private const string c_ExpiredDateText = "This is an evaluation version. It is about to expire on {0}.";
		private System.Windows.Forms.LinkLabel _AgreementlinkLabel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label _ProductNameLabel;
		private const string c_WasExpiredText = "This is an evaluation version. It expired on {0}.";
		private System.Windows.Forms.Label _TrialVersionText;
		private System.Windows.Forms.PictureBox pictureBox1;


		/// <summary>
		/// Empty keeps the icon embedded in the form's resources; any other value is loaded as the
		/// window icon when the form loads.
		/// </summary>
		public string _IconPath = string.Empty;

				
		private System.ComponentModel.Container components = null;

		public AboutForm(ConstantsBase constants)
		{
			//
			// Required for Windows Form Designer support
			//
			_Constants = constants;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
			this._AgreementlinkLabel = new System.Windows.Forms.LinkLabel();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this._ProductNameLabel = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this._TrialVersionText = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// _AgreementlinkLabel
			// 
			this._AgreementlinkLabel.Location = new System.Drawing.Point(8, 120);
			this._AgreementlinkLabel.Name = "_AgreementlinkLabel";
			this._AgreementlinkLabel.Size = new System.Drawing.Size(168, 23);
			this._AgreementlinkLabel.TabIndex = 60;
			this._AgreementlinkLabel.TabStop = true;
			this._AgreementlinkLabel.Text = "End-User License Agreement";
			this._AgreementlinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._AgreementlinkLabel_LinkClicked);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(184, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(256, 16);
			this.label4.TabIndex = 58;
			this.label4.Text = "For the latest product information, visit us at";
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(6, 152);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(440, 8);
			this.groupBox1.TabIndex = 51;
			this.groupBox1.TabStop = false;
			// 
			// btnOk
			// 
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(360, 168);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 23);
			this.btnOk.TabIndex = 56;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click_1);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.label3.Location = new System.Drawing.Point(8, 168);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 24);
			this.label3.TabIndex = 55;
			this.label3.Text = "Copyright © 2005 LORLEVO LTD. \nAll rights reserved.";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(120, 32);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(320, 16);
			this.labelVersion.TabIndex = 54;
			this.labelVersion.Text = "Version:  {0}   {1}";
			// 
			// _ProductNameLabel
			// 
			this._ProductNameLabel.Location = new System.Drawing.Point(120, 8);
			this._ProductNameLabel.Name = "_ProductNameLabel";
			this._ProductNameLabel.Size = new System.Drawing.Size(320, 15);
			this._ProductNameLabel.TabIndex = 53;
			this._ProductNameLabel.Text = "{0}";
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.linkLabel1.Location = new System.Drawing.Point(296, 136);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(143, 17);
			this.linkLabel1.TabIndex = 52;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://www.LORLEVO.com";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked_1);
			// 
			// _TrialVersionText
			// 
			this._TrialVersionText.ForeColor = System.Drawing.Color.Firebrick;
			this._TrialVersionText.Location = new System.Drawing.Point(120, 56);
			this._TrialVersionText.Name = "_TrialVersionText";
			this._TrialVersionText.Size = new System.Drawing.Size(320, 56);
			this._TrialVersionText.TabIndex = 62;
			this._TrialVersionText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(96, 99);
			this.pictureBox1.TabIndex = 61;
			this.pictureBox1.TabStop = false;
			// 
			// AboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(450, 199);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this._TrialVersionText);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this._ProductNameLabel);
			this.Controls.Add(this._AgreementlinkLabel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About {0}";
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void frmAbout_Load(object sender, System.EventArgs e)
		{
			// Both notices get the same date and format; only the tense of the sentence depends on
			// IsProductExpired.
			if (_Constants.IsProductExpired) 
				_TrialVersionText.Text = string.Format(c_WasExpiredText, _Constants.ExpiredDate.ToString("MMMM dd, yyyy"));
			else 
				_TrialVersionText.Text = string.Format(c_ExpiredDateText, _Constants.ExpiredDate.ToString("MMMM dd, yyyy"));
			
			if (_IconPath.Length>0)
				this.Icon = new Icon(_IconPath);
			// Each template holds placeholders set in InitializeComponent, so formatting works
			// once, e.g. "About {0}" with ProductName "X" becomes "About X". The version label
			// takes ProductVersion as {0} and BuildDate as {1}.
			this.Text = string.Format(this.Text, _Constants.ProductName);
			_ProductNameLabel.Text = string.Format(_ProductNameLabel.Text, _Constants.ProductName);
			labelVersion.Text = string.Format(labelVersion.Text, _Constants.ProductVersion, _Constants.BuildDate);
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.lorlevo.com");
		}

		private void label4_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
		}

		private void btnOk_Click_1(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _AgreementlinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Any failure to open the document, such as a missing file or no program registered
			// for it, is swallowed and the click does nothing.
			try
			{
				System.Diagnostics.Process.Start(_EULAPath);
			}
			catch{}
		}

		private void linkLabel1_LinkClicked_1(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.lorlevo.com");
		}
	}
}
