/*
 * Reads and writes the external-program list kept in Temp\ThirdPartyValue.xml under the
 * application base directory. The file has one Programs root whose children each hold name, url
 * and argument elements. Name is the key every lookup matches on, using an exact, case-sensitive
 * comparison. Each method loads the whole file into a new XmlDocument, works on it and saves it
 * back, so no state is kept between calls. In this class only GetProgramsFromXml creates a missing
 * file; the other methods load it directly and expect it to exist, which the management form's
 * GetProgramNameList also ensures.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;


namespace BRITEZA.RENRILIN.AddIns
{
    static class ThirdPartyXmlHandler
    {
        public static string FilePath
        {
            get
            {
                // Each read of this property creates the Temp folder if needed, so callers can
                // load or save the path without checking first.
                string tempDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }

                return Path.Combine(tempDir, "ThirdPartyValue.xml");
            }
        }

        /// <summary>
        /// 向XML文档中增加一个外部程序资源
        /// </summary>
        /// <param name="info"></param>
        public static bool AddElementToXML(ProgramDetailInfo info)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(FilePath);
            XmlNode xn = xd.SelectSingleNode("Programs");
            XmlNodeList nodeList = xn.ChildNodes;
            //如果有子节点，需要检查相同名称的节点是否已经存在
            if (nodeList.Count > 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    // The match is exact, so "Calc" and "calc" count as different names; the
                    // editor has already trimmed the name.
                    if (node["name"].InnerText == info.Name)
                    {
                        MessageBox.Show("名称为" + info.Name + "的外部程序已经存在");
                        return false;
                    }
                }
            }
            //如果没有子节点，或者子节点没有与要增加的节点冲突的名称
            XmlElement xe = xd.CreateElement("program");
            XmlElement xe1 = xd.CreateElement("name");
            xe1.InnerText = info.Name;
            XmlElement xe2 = xd.CreateElement("url");
            xe2.InnerText = info.Path;
            XmlElement xe3 = xd.CreateElement("argument");
            xe3.InnerText = info.Argument;
            xe.AppendChild(xe1);
            xe.AppendChild(xe2);
            xe.AppendChild(xe3);
            xn.AppendChild(xe);
            xd.Save(FilePath);

            return true;
        }

        /// <summary>
        /// 根据名称获取一个外部程序的信息
        /// </summary>
        /// <param name="name"></param>
        public static ProgramDetailInfo GetElementFromXMLByProgramName(string name)
        {
            // This object is returned even when nothing matches, so callers get an object rather
            // than null; in that case its fields keep their defaults.
            ProgramDetailInfo info = new ProgramDetailInfo();

            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(FilePath);
            XmlNode xn = xd.SelectSingleNode("Programs");
            XmlNodeList nodeList = xn.ChildNodes;

            if (nodeList.Count > 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    // The loop does not stop at a match, so if two entries share a name the values
                    // of the last one are returned.
                    if (node["name"].InnerText == name)
                    {
                        info.Name = node["name"].InnerText;
                        info.Path = node["url"].InnerText;
                        info.Argument = node["argument"].InnerText;
                    }
                }
            }

            return info;
        }

        public static void DeleteFromXmlByName(string name)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(FilePath);
            XmlNode xn = xd.SelectSingleNode("Programs");
            XmlNodeList nodeList = xn.ChildNodes;
            if (nodeList.Count > 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    // Only the first matching entry is removed. The break leaves the loop straight
                    // after RemoveChild, which changes the child list being enumerated. The file
                    // is saved only when a match is found.
                    if (node["name"].InnerText == name)
                    {
                        xn.RemoveChild(node);
                        xd.Save(FilePath);
                        break;
                    }
                }
            }
        }

        public static bool EditElementToXML(ProgramDetailInfo info)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(FilePath);
            XmlNode xn = xd.SelectSingleNode("Programs");
            XmlNodeList nodeList = xn.ChildNodes;
            if (nodeList.Count > 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    // The name is the match key, so only url and argument actually change, and
                    // every entry with that name is updated.
                    if (node["name"].InnerText == info.Name)
                    {
                        node["name"].InnerText = info.Name;
                        node["url"].InnerText = info.Path;
                        node["argument"].InnerText = info.Argument;
                    }
                }
            }

            // The file is saved and true is returned even when no entry matched, so the editor
            // closes in that case too.
            xd.Save(FilePath);
            return true;
        }

        public static List<ProgramDetailInfo> GetProgramsFromXml()
        {
            List<ProgramDetailInfo> list = new List<ProgramDetailInfo>();
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            // A missing file is created with only a declaration and an empty Programs root, so a
            // first run returns an empty list.
            if (!File.Exists(FilePath))
            {
                XmlNode xnn = xd.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                xd.AppendChild(xnn);
                XmlElement root = xd.CreateElement("", "Programs", "");
                xd.AppendChild(root);
                xd.Save(FilePath);
            }
            xd.Load(FilePath);
            XmlNode xn = xd.SelectSingleNode("Programs");
            XmlNodeList nodeList = xn.ChildNodes;

            if (nodeList.Count > 0)
            {
                // Entries are returned in document order, including ones with an empty name, which
                // the management list leaves out.
                foreach (XmlNode node in nodeList)
                {
                    ProgramDetailInfo info = new ProgramDetailInfo();
                    info.Name = node["name"].InnerText;
                    info.Path = node["url"].InnerText;
                    info.Argument = node["argument"].InnerText;
                    list.Add(info);
                }
            }
            return list;
        }
    }
}
