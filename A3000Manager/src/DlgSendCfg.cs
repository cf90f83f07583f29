/*
 * A fixed-size dialog for choosing what to send: the current item, one ID from a sorted drop-down,
 * or a multi-configuration option, with two extra checkboxes. Send closes it with OK and Cancel
 * with Cancel, and the caller reads the public controls afterwards. The ID list is enabled only
 * while its radio button is checked, and its tooltip follows the selected text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A3000.Manager
{
	public class DlgSendCfg : System.Windows.Forms.Form {
		public ToolTip	toolTip1 = new ToolTip ( );

		public System.Windows.Forms.RadioButton cSendActual;
		public System.Windows.Forms.RadioButton cSendID;
		public System.Windows.Forms.RadioButton cSendOther;
		public System.Windows.Forms.ComboBox	cListIDs;
		public System.Windows.Forms.ComboBox	comboBox2;
		private System.Windows.Forms.Button		cSend;
		private System.Windows.Forms.Button		cCancel;
		private System.Windows.Forms.GroupBox	groupBox1;
		public RadioButton cSendMultiConfig;
		public CheckBox cbSendMultiConfig;
		public CheckBox cbSendAllFirmware;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//--------------------------------

		public DlgSendCfg() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Both checkboxes start cleared each time a new dialog is built.
			cbSendMultiConfig.Checked = cbSendAllFirmware.Checked = false;
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Owned components are released only on an explicit Dispose, not during finalization.
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSendCfg));
			this.cSendActual = new System.Windows.Forms.RadioButton();
			this.cSendID = new System.Windows.Forms.RadioButton();
			this.cSendOther = new System.Windows.Forms.RadioButton();
			this.cListIDs = new System.Windows.Forms.ComboBox();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.cSend = new System.Windows.Forms.Button();
			this.cCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbSendAllFirmware = new System.Windows.Forms.CheckBox();
			this.cbSendMultiConfig = new System.Windows.Forms.CheckBox();
			this.cSendMultiConfig = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cSendActual
			// 
			resources.ApplyResources(this.cSendActual, "cSendActual");
			this.cSendActual.Checked = true;
			this.cSendActual.Name = "cSendActual";
			this.cSendActual.TabStop = true;
			this.cSendActual.CheckedChanged += new System.EventHandler(this.cSend_CheckedChanged);
			// 
			// cSendID
			// 
			resources.ApplyResources(this.cSendID, "cSendID");
			this.cSendID.Name = "cSendID";
			this.cSendID.CheckedChanged += new System.EventHandler(this.cSend_CheckedChanged);
			// 
			// cSendOther
			// 
			resources.ApplyResources(this.cSendOther, "cSendOther");
			this.cSendOther.Name = "cSendOther";
			// 
			// cListIDs
			// 
			this.cListIDs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cListIDs, "cListIDs");
			this.cListIDs.Name = "cListIDs";
			this.cListIDs.Sorted = true;
			this.cListIDs.SelectedIndexChanged += new System.EventHandler(this.cListIDs_SelectedIndexChanged);
			// 
			// comboBox2
			// 
			this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBox2, "comboBox2");
			this.comboBox2.Name = "comboBox2";
			// 
			// cSend
			// 
			resources.ApplyResources(this.cSend, "cSend");
			this.cSend.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cSend.Name = "cSend";
			// 
			// cCancel
			// 
			resources.ApplyResources(this.cCancel, "cCancel");
			this.cCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cCancel.Name = "cCancel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.cbSendAllFirmware);
			this.groupBox1.Controls.Add(this.cbSendMultiConfig);
			this.groupBox1.Controls.Add(this.cSendMultiConfig);
			this.groupBox1.Controls.Add(this.cListIDs);
			this.groupBox1.Controls.Add(this.cSendActual);
			this.groupBox1.Controls.Add(this.cSendID);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbSendAllFirmware
			// 
			resources.ApplyResources(this.cbSendAllFirmware, "cbSendAllFirmware");
			this.cbSendAllFirmware.Name = "cbSendAllFirmware";
			this.cbSendAllFirmware.UseVisualStyleBackColor = true;
			// 
			// cbSendMultiConfig
			// 
			resources.ApplyResources(this.cbSendMultiConfig, "cbSendMultiConfig");
			this.cbSendMultiConfig.Name = "cbSendMultiConfig";
			this.cbSendMultiConfig.UseVisualStyleBackColor = true;
			// 
			// cSendMultiConfig
			// 
			resources.ApplyResources(this.cSendMultiConfig, "cSendMultiConfig");
			this.cSendMultiConfig.Name = "cSendMultiConfig";
			this.cSendMultiConfig.CheckedChanged += new System.EventHandler(this.cSend_CheckedChanged);
			// 
			// DlgSendCfg
			// 
			this.AcceptButton = this.cSend;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cCancel;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cCancel);
			this.Controls.Add(this.cSend);
			this.Controls.Add(this.comboBox2);
			this.Controls.Add(this.cSendOther);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgSendCfg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DlgSendCfg_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		//---- DlgSendCfg Event Procedure -----------------------------------------------------

		private void cSend_CheckedChanged(object sender, System.EventArgs e) {
			// Index 0 is the first ID in sorted order; an empty list clears the selection instead.
			if (cSendID.Checked && cListIDs.Items.Count > 0)
				cListIDs.SelectedIndex	= 0;
			else {
				cListIDs.SelectedIndex	= -1;
				cListIDs.Text			= String.Empty;
				}
			
			cListIDs.Enabled = cSendID.Checked;
			}

		private void DlgSendCfg_Load(object sender, System.EventArgs e) {
			toolTip1.AutoPopDelay = 5000;
			toolTip1.InitialDelay = 1000;
			toolTip1.ReshowDelay  = 500;
			toolTip1.ShowAlways	  = true;
			toolTip1.SetToolTip (cListIDs, cListIDs.Text);
			}

		private void cListIDs_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			// Also fires when the selection is cleared, which resets the tooltip to the empty
			// text.
			toolTip1.SetToolTip (cListIDs, cListIDs.Text);
			}
		}// DlgSendCfg Class 
	} // namespace
