/*
 * Holds one external program's name, path and start argument as plain settable properties, each a
 * bare get and set over its own backing field with no checks.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 一个外部程序的信息：名称、程序路径和启动参数
    /// </summary>
    public class ProgramDetailInfo
    {
        private string name;
        private string path;
        private string argument;

        //名称，XML文档中用它标识一个外部程序
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        //程序路径
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        //启动参数
        public string Argument
        {
            get { return argument; }
            set { argument = value; }
        }
    }
}
