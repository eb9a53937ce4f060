/*
 * Edits one external-program entry in a form with two modes, chosen through IsAdding before it is
 * shown. In add mode the name box stays open and OK appends a new entry. In edit mode the caller
 * sets EditName, Load fills the boxes from the stored entry and locks the name, and OK overwrites
 * that entry. The path box is read-only, so its text comes only from the browse dialog or from
 * Load. After a successful save the form raises DataChanged and closes; after a refused add it
 * stays open so the name can be changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 此窗体用于编辑或添加一个外部程序
    /// </summary>
    class ThirdPartyEditor : Form
    {
        /// <summary>
        /// Set through IsAdding before Show, because Load reads it once to pick the mode; the
        /// default false means edit mode.
        /// </summary>
        private bool isAdding = false;
        //编辑哪一项，用名字标识比较合理
        private string editName;

        /// <summary>
        /// Holds the values that OK saves; its fields are overwritten from the trimmed text boxes
        /// on every OK.
        /// </summary>
        ProgramDetailInfo info = new ProgramDetailInfo();
        private TextBox textBox_name;
        private TextBox textBox_path;
        private TextBox textBox_arg;
        private Label label1;
        private Label label2;
        private Label label3;
        private OpenFileDialog openFileDialog1;
        private System.ComponentModel.IContainer components = null;
        private Button jButton_ok;
        private Button jButton_browse;
        private Button jButton_cancel;
        public ThirdPartyEditor()
        {
            
            InitializeComponent();
        }

        //是添加还是编辑，如果是编辑，应该已经有了这样那样的东西
        public bool IsAdding
        {
            get { return isAdding; }
            set { isAdding = value; }
        }

        public string EditName
        {
            get { return editName; }
            set { editName = value; }
        }


        #region 窗口load
        //load事件中，为编辑状态初始化值
        private void ThirdPartyEditor_Load(object sender, EventArgs e)
        {
            //如果是添加，啥也不做，存储空间已经new好了
            if (isAdding)
            {
                textBox_name.Enabled = true;
            }
            else
            {
                textBox_name.Enabled = false;//编辑状态不能修改键值
                // This local only fills the text boxes, and the field info is filled later on OK.
                // A name with no stored entry comes back as a fresh ProgramDetailInfo, not null.
                ProgramDetailInfo info = ThirdPartyXmlHandler.GetElementFromXMLByProgramName(editName);
                //如果xml中存在，就把信息拿来显示
                if (info != null)
                {
                    this.textBox_name.Text = info.Name;
                    this.textBox_path.Text = info.Path;
                    this.textBox_arg.Text = info.Argument;
                }
            }
        }
        #endregion

        #region 取消
        private void jButton_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 浏览
        private void jButton_browse_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.Filter = "可执行文件(*.exe)|*.exe";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // This is the only way the path box gets text in add mode, since the box itself is
                // read-only.
                this.textBox_path.Text = openFileDialog1.FileName;
            }
        }
        #endregion

        //编辑事件
        public event EventHandler DataChanged;

        #region 确定
        //窗体保存，这个主要指xml文档中的内容修改
        private void jButton_ok_Click(object sender, EventArgs e)
        {
            //先考虑、处理点通用事件
            if (this.textBox_name.Text.Trim().Length == 0)
            {
                MessageBox.Show("名称不能为空");
                return;
            }
            if (textBox_path.Text.Trim().Length == 0)
            {
                MessageBox.Show("请选择程序");
                return;
            }

            // Values are trimmed before saving, so "  calc  " is stored and matched as "calc". In
            // edit mode the name comes from the disabled box, which makes it the key that
            // EditElementToXML matches on.
            info.Name = this.textBox_name.Text.Trim();
            info.Argument = this.textBox_arg.Text.Trim();
            info.Path = this.textBox_path.Text.Trim();

            //增加
            if (isAdding)
            {
                //增加节点，如果因名称相同而未增加成功，则不会再执行以后的部分
                if (ThirdPartyXmlHandler.AddElementToXML(info))
                {
                    // DataChanged is raised only after the XML file has been saved, so a handler
                    // that rereads the file sees the change.
                    if (DataChanged != null)
                    {
                        DataChanged(this, new EventArgs());
                    }
                    this.Close();
                }
            }
            else //编辑
            {
                //编辑节点
                if (ThirdPartyXmlHandler.EditElementToXML(info))
                {
                    if (DataChanged != null)
                    {
                        DataChanged(this, new EventArgs());
                    }
                    this.Close();
                }
            }
        }
        #endregion

        #region 组件设计器生成的代码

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
        #region Windows 窗体设计器生成的代码

        
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.textBox_path = new System.Windows.Forms.TextBox();
            this.textBox_arg = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.jButton_cancel = new System.Windows.Forms.Button();
            this.jButton_browse = new System.Windows.Forms.Button();
            this.jButton_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox_name
            // 
            this.textBox_name.Location = new System.Drawing.Point(53, 55);
            this.textBox_name.MaxLength = 20;
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(226, 21);
            this.textBox_name.TabIndex = 3;
            // 
            // textBox_path
            // 
            this.textBox_path.Location = new System.Drawing.Point(53, 19);
            this.textBox_path.Name = "textBox_path";
            this.textBox_path.ReadOnly = true;
            this.textBox_path.Size = new System.Drawing.Size(165, 21);
            this.textBox_path.TabIndex = 4;
            // 
            // textBox_arg
            // 
            this.textBox_arg.Location = new System.Drawing.Point(53, 92);
            this.textBox_arg.MaxLength = 20;
            this.textBox_arg.Name = "textBox_arg";
            this.textBox_arg.Size = new System.Drawing.Size(226, 21);
            this.textBox_arg.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "名称";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "程序";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "参数";
            // 
            // jButton_cancel
            // 
            this.jButton_cancel.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_cancel.Location = new System.Drawing.Point(204, 127);
            this.jButton_cancel.Name = "jButton_cancel";
            this.jButton_cancel.Size = new System.Drawing.Size(75, 23);
            this.jButton_cancel.TabIndex = 9;
            this.jButton_cancel.Text = "取消";
            this.jButton_cancel.UseVisualStyleBackColor = false;
            this.jButton_cancel.Click += new System.EventHandler(this.jButton_cancel_Click);
            // 
            // jButton_browse
            // 
            this.jButton_browse.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_browse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_browse.Location = new System.Drawing.Point(224, 17);
            this.jButton_browse.Name = "jButton_browse";
            this.jButton_browse.Size = new System.Drawing.Size(55, 23);
            this.jButton_browse.TabIndex = 10;
            this.jButton_browse.Text = "浏览";
            this.jButton_browse.UseVisualStyleBackColor = false;
            this.jButton_browse.Click += new System.EventHandler(this.jButton_browse_Click);
            // 
            // jButton_ok
            // 
            this.jButton_ok.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.jButton_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jButton_ok.Location = new System.Drawing.Point(123, 127);
            this.jButton_ok.Name = "jButton_ok";
            this.jButton_ok.Size = new System.Drawing.Size(75, 23);
            this.jButton_ok.TabIndex = 11;
            this.jButton_ok.Text = "确定";
            this.jButton_ok.UseVisualStyleBackColor = false;
            this.jButton_ok.Click += new System.EventHandler(this.jButton_ok_Click);
            // 
            // ThirdPartyEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(302, 167);
            this.Controls.Add(this.jButton_ok);
            this.Controls.Add(this.jButton_browse);
            this.Controls.Add(this.jButton_cancel);
            this.Controls.Add(this.textBox_path);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_name);
            this.Controls.Add(this.textBox_arg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThirdPartyEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "外部程序";
            this.Load += new System.EventHandler(this.ThirdPartyEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
