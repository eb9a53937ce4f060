// Stand-in for the host program's add-in attribute: the host itself can't be had here. It only
// marks a ToolStripItem class for the host to put on its toolbar, under the name it is given.
using System;

namespace BRITEZA.RENRILIN.AddIn
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AddInToolStripItemAttribute : Attribute
    {
        private string name;

        public AddInToolStripItemAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
