/*
 * Adds a drop-down toolbar button that launches configured external programs and opens their
 * management window. Each time the drop-down opens, the Open submenu is rebuilt from
 * ThirdPartyXmlHandler.GetProgramsFromXml, and each item carries its ProgramDetailInfo in Tag for
 * the click handler. The management item shows ThirdPartyProgram modally, so changes made there
 * appear the next time the menu opens.
 */
using BRITEZA.RENRILIN.AddIn;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;


namespace BRITEZA.RENRILIN.AddIns
{
    [AddInToolStripItem("ThirdPartyProgram")]
    public class ThirdPartyProgramToolStripItem : ToolStripDropDownButton
    {
        ContextMenuStrip contextMenuStrip;
        ToolStripMenuItem tsiMng;
        ToolStripMenuItem tsiItems;
        private System.ComponentModel.IContainer components = null;
        public ThirdPartyProgramToolStripItem()
        {
            InitializeComponent();
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            // The submenu is cleared before it is rebuilt, so entries deleted or renamed in the
            // XML file since the last opening do not linger.
            this.tsiItems.DropDown.Items.Clear();

            List<ProgramDetailInfo> listInfo = ThirdPartyXmlHandler.GetProgramsFromXml();
            if (listInfo.Count > 0)
            {
                // The Open item is hidden when the file lists no programs, leaving only the
                // management item.
                this.tsiItems.Visible = true;
                foreach (ProgramDetailInfo info in listInfo)
                {
                    ToolStripMenuItem tsi = new ToolStripMenuItem(info.Name);

                    tsi.Tag = info;
                    tsi.Click += new EventHandler(miRun_Click);
                    this.tsiItems.DropDown.Items.Add(tsi);
                }
            }
            else
            {
                this.tsiItems.Visible = false;
            }
            base.OnDropDownOpened(e);
        }

        void miRun_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // Only items built in OnDropDownOpened carry a ProgramDetailInfo in Tag; the check
            // skips anything else.
            if (item.Tag is ProgramDetailInfo)
            {
                ProgramDetailInfo info = item.Tag as ProgramDetailInfo;
                // Argument goes to the program as one command-line string, and an empty one starts
                // it with no arguments. A path that can't be started is reported rather than thrown,
                // and the process handle is released at once; the program keeps running.
                try
                {
                    Process.Start(info.Path, info.Argument)?.Dispose();
                }
                catch (Win32Exception ex)
                {
                    MessageBox.Show("外部程序" + info.Name + "启动失败：" + ex.Message);
                }
            }
        }

        private void tsiMng_Click(object sender, EventArgs e)
        {
            // The using block disposes the form once ShowDialog returns, and the dialog blocks
            // this menu until it is closed.
            using (ThirdPartyProgram wf = new ThirdPartyProgram())
            {
                wf.ShowDialog();
            }
        }

        #region 组件设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiMng = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiItems = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiMng,
            this.tsiItems});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(143, 48);
            // 
            // tsiMng
            // 
            this.tsiMng.Name = "tsiMng";
            this.tsiMng.Size = new System.Drawing.Size(142, 22);
            this.tsiMng.Text = "外部程序管理";
            this.tsiMng.Click += new System.EventHandler(this.tsiMng_Click);
            // 
            // tsiItems
            // 
            this.tsiItems.Name = "tsiItems";
            this.tsiItems.Size = new System.Drawing.Size(142, 22);
            this.tsiItems.Text = "打开";
            // 
            // ThirdPartyProgramToolStripItem
            // 
            this.DropDown = this.contextMenuStrip;
            this.Text = "外部程序";
            this.contextMenuStrip.ResumeLayout(false);

        }
        #endregion
        #endregion


    }
}
