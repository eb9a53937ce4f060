// Stand-in for the host program, which can't be had here: one window with a toolbar, onto which
// every class in this folder's assemblies that carries [AddInToolStripItem] is put.
using BRITEZA.RENRILIN.AddIn;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddInHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "AddInHost";
            ToolStrip toolStrip = new ToolStrip();
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    if (type.IsDefined(typeof(AddInToolStripItemAttribute), false))
                    {
                        toolStrip.Items.Add((ToolStripItem)Activator.CreateInstance(type));
                    }
                }
            }
            form.Controls.Add(toolStrip);
            Application.Run(form);
        }
    }
}
