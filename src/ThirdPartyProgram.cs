/*
 * Lists the external programs stored in the shared XML file and lets the user add, edit or delete
 * them. GetProgramNameList rebuilds the list box from the file, creating the file with an empty
 * Programs root if it is absent, and selects the first entry so the read-only path box has
 * something to show. Add and edit open a ThirdPartyEditor modelessly and subscribe to its
 * DataChanged, so a saved change refreshes the list. Delete removes the selected name through
 * ThirdPartyXmlHandler and then rebuilds the list at once. Every lookup goes by the displayed
 * name, so names act as the key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 主要是对外部程序配置文件的维护
    /// </summary>
    class ThirdPartyProgram : Form
    {
        private Label label2;
        private ListBox ListBox_Program;
        private TextBox textBox_url;
        private Label jLabel1;
        private Button jButton_del;
        private Button jButton_edit;
        private Button jButton_add;
        private Button jButton_cancel;
        private System.ComponentModel.IContainer components = null;
        public ThirdPartyProgram()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when an editor saves; rebuilding from the file resets the selection to the first
        /// entry.
        /// </summary>
        private void editor_DataChanged(object sender, EventArgs e)
        {
            GetProgramNameList();
        }

        private void ThirdPartyProgram_Load(object sender, EventArgs e)
        {
            GetProgramNameList();
            // Fills the path box for whichever entry GetProgramNameList selected; nothing is
            // selected when the file has no named entries.
            if (this.ListBox_Program.SelectedIndex >= 0)
            {
                ProgramDetailInfo info = ThirdPartyXmlHandler.GetElementFromXMLByProgramName(this.ListBox_Program.Items[this.ListBox_Program.SelectedIndex].ToString());
                this.textBox_url.Text = info.Path;
            }
        }

        private void GetProgramNameList()
        {
            // Clearing first makes each call replace the list rather than append to it, which is
            // why the refresh and delete paths can simply call this again.
            this.ListBox_Program.Items.Clear();
            XmlDocument xd = new XmlDocument();
            // With no resolver, no external resources referenced by the document are fetched while
            // it loads.
            xd.XmlResolver = null;
            // On first run this writes a document holding only a declaration and an empty Programs
            // root, so the Load below and the handler's later loads find a file.
            if (!File.Exists(ThirdPartyXmlHandler.FilePath))
            {
                XmlNode xnn = xd.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                xd.AppendChild(xnn);
                XmlElement root = xd.CreateElement("", "Programs", "");
                xd.AppendChild(root);
                xd.Save(ThirdPartyXmlHandler.FilePath);
            }

            xd.Load(ThirdPartyXmlHandler.FilePath);
            XmlNode xn = xd.SelectSingleNode("Programs");
            XmlNodeList nodeList = xn.ChildNodes;

            if (nodeList.Count > 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    // Entries with an empty name are left out of the list, so they can't be
                    // selected, edited or deleted from this form.
                    if (node["name"].InnerText.Length > 0)
                    {
                        this.ListBox_Program.Items.Add(node["name"].InnerText);
                    }
                }
            }
            else
            {
                // With no entries nothing gets selected, so the path box is cleared here instead.
                this.textBox_url.Text = "";
            }
            if (this.ListBox_Program.Items.Count > 0)
            {
                // Selecting the first entry keeps the path box and the edit and delete buttons
                // pointed at a valid item after every rebuild.
                this.ListBox_Program.SelectedIndex = 0;
            }
        }

        private void ListBox_Program_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ListBox_Program.SelectedIndex >= 0)
            {
                ProgramDetailInfo info = ThirdPartyXmlHandler.GetElementFromXMLByProgramName(this.ListBox_Program.Items[this.ListBox_Program.SelectedIndex].ToString());
                this.textBox_url.Text = info.Path;
            }
        }

        private void jButton_add_Click(object sender, EventArgs e)
        {
            ThirdPartyEditor editor = new ThirdPartyEditor();
            editor.IsAdding = true;
            editor.DataChanged += new System.EventHandler(this.editor_DataChanged);
            // Owner keeps the editor above this form. Show is modeless, so this list stays usable
            // while the editor is open and is refreshed through DataChanged.
            editor.Owner = this;
            editor.Show();
        }

        private void jButton_edit_Click(object sender, EventArgs e)
        {
            if (this.ListBox_Program.SelectedIndex >= 0)
            {
                // The displayed text is the key the editor uses to look up the entry and later
                // overwrite it.
                string str = this.ListBox_Program.Items[this.ListBox_Program.SelectedIndex].ToString();
                ThirdPartyEditor editor = new ThirdPartyEditor();
                editor.IsAdding = false;
                editor.EditName = str;
                editor.DataChanged += new System.EventHandler(this.editor_DataChanged);
                editor.Owner = this;
                editor.Show();
            }
            else
            {
                MessageBox.Show("请选择要编辑的项");
            }
        }

        private void jButton_del_Click(object sender, EventArgs e)
        {
            if (this.ListBox_Program.Items.Count == 0)
            {
                MessageBox.Show("没有可删除的项");
                return;
            }
            if (this.ListBox_Program.SelectedIndex >= 0 && this.ListBox_Program.Items.Count > 0)
            {
                // The entry is removed from the file by its displayed name; the list is then
                // rebuilt from the file rather than edited in place.
                string str = this.ListBox_Program.Items[this.ListBox_Program.SelectedIndex].ToString();
                if (str.Length > 0)
                {
                    ThirdPartyXmlHandler.DeleteFromXmlByName(str);
                }
            }
            GetProgramNameList();
        }

        private void jButton_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.ListBox_Program = new System.Windows.Forms.ListBox();
            this.textBox_url = new System.Windows.Forms.TextBox();
            this.jButton_add = new System.Windows.Forms.Button();
            this.jButton_edit = new System.Windows.Forms.Button();
            this.jButton_del = new System.Windows.Forms.Button();
            this.jLabel1 = new System.Windows.Forms.Label();
            this.jButton_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 196);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "程序路径";
            // 
            // ListBox_Program
            // 
            this.ListBox_Program.FormattingEnabled = true;
            this.ListBox_Program.ItemHeight = 12;
            this.ListBox_Program.Location = new System.Drawing.Point(14, 45);
            this.ListBox_Program.Name = "ListBox_Program";
            this.ListBox_Program.Size = new System.Drawing.Size(234, 136);
            this.ListBox_Program.TabIndex = 5;
            this.ListBox_Program.SelectedIndexChanged += new System.EventHandler(this.ListBox_Program_SelectedIndexChanged);
            // 
            // textBox_url
            // 
            this.textBox_url.Location = new System.Drawing.Point(14, 223);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.ReadOnly = true;
            this.textBox_url.Size = new System.Drawing.Size(327, 21);
            this.textBox_url.TabIndex = 6;
            // 
            // jButton_add
            // 
            this.jButton_add.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_add.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_add.Location = new System.Drawing.Point(263, 45);
            this.jButton_add.Name = "jButton_add";
            this.jButton_add.Size = new System.Drawing.Size(75, 23);
            this.jButton_add.TabIndex = 7;
            this.jButton_add.Text = "添加";
            this.jButton_add.UseVisualStyleBackColor = false;
            this.jButton_add.Click += new System.EventHandler(this.jButton_add_Click);
            // 
            // jButton_edit
            // 
            this.jButton_edit.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_edit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_edit.Location = new System.Drawing.Point(263, 83);
            this.jButton_edit.Name = "jButton_edit";
            this.jButton_edit.Size = new System.Drawing.Size(75, 23);
            this.jButton_edit.TabIndex = 8;
            this.jButton_edit.Text = "修改";
            this.jButton_edit.UseVisualStyleBackColor = false;
            this.jButton_edit.Click += new System.EventHandler(this.jButton_edit_Click);
            // 
            // jButton_del
            // 
            this.jButton_del.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_del.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_del.Location = new System.Drawing.Point(263, 122);
            this.jButton_del.Name = "jButton_del";
            this.jButton_del.Size = new System.Drawing.Size(75, 23);
            this.jButton_del.TabIndex = 9;
            this.jButton_del.Text = "删除";
            this.jButton_del.UseVisualStyleBackColor = false;
            this.jButton_del.Click += new System.EventHandler(this.jButton_del_Click);
            // 
            // jLabel1
            // 
            this.jLabel1.AutoSize = true;
            this.jLabel1.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jLabel1.Location = new System.Drawing.Point(12, 18);
            this.jLabel1.Name = "jLabel1";
            this.jLabel1.Size = new System.Drawing.Size(77, 12);
            this.jLabel1.TabIndex = 10;
            this.jLabel1.Text = "外部程序列表";
            // 
            // jButton_cancel
            // 
            this.jButton_cancel.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_cancel.Location = new System.Drawing.Point(263, 160);
            this.jButton_cancel.Name = "jButton_cancel";
            this.jButton_cancel.Size = new System.Drawing.Size(75, 23);
            this.jButton_cancel.TabIndex = 11;
            this.jButton_cancel.Text = "退出";
            this.jButton_cancel.UseVisualStyleBackColor = false;
            this.jButton_cancel.Click += new System.EventHandler(this.jButton_cancel_Click);
            // 
            // ThirdPartyProgram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 264);
            this.Controls.Add(this.jButton_cancel);
            this.Controls.Add(this.jLabel1);
            this.Controls.Add(this.jButton_del);
            this.Controls.Add(this.jButton_edit);
            this.Controls.Add(this.jButton_add);
            this.Controls.Add(this.ListBox_Program);
            this.Controls.Add(this.textBox_url);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThirdPartyProgram";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "外部程序管理";
            this.Load += new System.EventHandler(this.ThirdPartyProgram_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
