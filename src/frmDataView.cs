/*
 * Shows a byte array as uppercase two-digit hex text. The bytes come in through the internal
 * constructor and are kept in m_Data. On load, and each time the checkbox changes, FormatDataView
 * rebuilds the whole text from them, adding a 0x prefix to each byte when the box is checked.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Lattice
{
	/// <summary> 
	/// Summary description for frmDataView.
	/// </summary>
	public class frmDataView : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox txtDataView;		//数据显示
		private System.Windows.Forms.CheckBox chkFormat;		//添加前缀(0x)
		private System.Windows.Forms.Button cmdExit;			//退出按钮
		private byte[] m_Data;


		private frmDataView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the private constructor so the controls exist before the data is stored;
		/// callers must go through this overload.
		/// </summary>
		internal frmDataView(byte[] data) : this()
		{
			m_Data = data;
		}

		~frmDataView()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			this.txtDataView = new System.Windows.Forms.TextBox();
			this.cmdExit = new System.Windows.Forms.Button();
			this.chkFormat = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// txtDataView
			// 
			this.txtDataView.Location = new System.Drawing.Point(10, 12);
			this.txtDataView.Multiline = true;
			this.txtDataView.Name = "txtDataView";
			this.txtDataView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDataView.Size = new System.Drawing.Size(418, 404);
			this.txtDataView.TabIndex = 0;
			this.txtDataView.Text = "";
			// 
			// cmdExit
			// 
			this.cmdExit.Location = new System.Drawing.Point(350, 426);
			this.cmdExit.Name = "cmdExit";
			this.cmdExit.Size = new System.Drawing.Size(80, 26);
			this.cmdExit.TabIndex = 1;
			this.cmdExit.Text = "退 出(&Q)";
			this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
			// 
			// chkFormat
			// 
			this.chkFormat.Location = new System.Drawing.Point(226, 432);
			this.chkFormat.Name = "chkFormat";
			this.chkFormat.Size = new System.Drawing.Size(116, 18);
			this.chkFormat.TabIndex = 2;
			this.chkFormat.Text = "添加(0x)前缀";
			this.chkFormat.CheckedChanged += new System.EventHandler(this.chkFormat_CheckedChanged);
			// 
			// frmDataView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(440, 461);
			this.Controls.Add(this.chkFormat);
			this.Controls.Add(this.cmdExit);
			this.Controls.Add(this.txtDataView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmDataView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "数据显示";
			this.Load += new System.EventHandler(this.frmDataView_Load);
			this.ResumeLayout(false);
		}
		#endregion


		private void frmDataView_Load(object sender, System.EventArgs e)
		{
			txtDataView.BackColor = Color.White;
			txtDataView.Text = FormatDataView();

			txtDataView.Focus();
		}

		private void chkFormat_CheckedChanged(object sender, System.EventArgs e)
		{
			txtDataView.Text = FormatDataView();

			txtDataView.Focus();
		}

		private void cmdExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		///
		/// 格式化数据显示
		///
		private string FormatDataView()
		{
			// With no bytes this returns null, so the text box shows nothing.
			if ((m_Data == null) || (m_Data.Length == 0))
			{
				return null;
			}

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < m_Data.Length; i++)
			{
				// Every byte except the last gets a trailing space, e.g. {0x0A, 0xFF} gives "0A
				// FF", or "0x0A 0xFF" when checked.
				if (i < m_Data.Length - 1)
				{
					sb.Append(chkFormat.Checked ? "0x" + m_Data[i].ToString("X2") + " " : m_Data[i].ToString("X2") + " ");
				}
				else
				{
					sb.Append(chkFormat.Checked ? "0x" + m_Data[i].ToString("X2") : m_Data[i].ToString("X2"));
				}
			}
			return sb.ToString();
		}

	}
}
