using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SOLLATIA;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Device files (.xml): one Device element under the root, holding text elements (DeviceType,
    /// Ident1, Sn, ...) and one Module element per byte area:
    /// &lt;Module&gt;&lt;Name&gt;..&lt;/Name&gt;(more Names)[&lt;FileName&gt;][CRC Size Start Page]&lt;Data&gt;base64&lt;/Data&gt;&lt;/Module&gt;.
    /// A Module may carry several Name elements when several slots hold the same bytes, so
    /// Module[Name='x'] finds it under each of them. CRC is the CRC32 (0x04C11DB7, seed
    /// 0xFFFFFFFF) of the data.
    /// </summary>
    public class ImExportXml : ImExPort
    {
        public XmlDocument XMLDom;

        private const string Filter = "Xml File|*.xml|All Files|*.*";

        /// <summary>
        /// InnerText of the first node the XPath finds under node, or null.
        /// </summary>
        public static string ReadXmlNodeText(XmlNode node, string xpath)
        {
            XmlNode find = node?.SelectSingleNode(xpath);
            return find?.InnerText;
        }

        /// <summary>
        /// The bytes of the Module named name, or null when there is none.
        /// </summary>
        public static byte[] ReadXmlNodeArry(XmlNode node, string name)
        {
            string text = ReadXmlNodeText(node, string.Format("Module[Name='{0}']/Data", name));
            if (text == null)
            {
                return null;
            }
            try
            {
                return Convert.FromBase64String(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads a number written as decimal or as 0x-prefixed hex; false when the node is missing
        /// or holds no such number.
        /// </summary>
        public static bool ReadXmlNode2UInt(XmlNode node, string xpath, out uint value)
        {
            value = 0;
            string text = ReadXmlNodeText(node, xpath);
            if (text == null)
            {
                return false;
            }
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.TryParse(text.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out value);
            }
            return uint.TryParse(text, out value);
        }

        public void AddTextNode(XmlNode node, string name, string text)
        {
            XmlNode child = XMLDom.CreateElement(name);
            child.InnerText = text ?? "";
            node.AppendChild(child);
        }

        public void AddArrayNode(XmlNode node, string name, byte[] arry)
        {
            AddArrayNode(node, new string[] { name }, null, arry);
        }

        public void AddArrayNode(XmlNode node, string name, string file, byte[] arry)
        {
            AddArrayNode(node, new string[] { name }, file, arry);
        }

        /// <summary>
        /// One Module for all the names; FileName is written only when file is given.
        /// </summary>
        public void AddArrayNode(XmlNode node, string[] names, string file, byte[] arry)
        {
            XmlNode module = NewModule(names, file);
            AddData(module, arry);
            node.AppendChild(module);
        }

        /// <summary>
        /// A Module that also records the data's CRC32 and size and where it goes in the device
        /// (start address and page size), as the MCU image readers check them.
        /// </summary>
        public void AddArrayNodeCRC(XmlNode node, string name, string file, byte[] arry, long addr, long page)
        {
            XmlNode module = NewModule(new string[] { name }, file);
            int length = arry == null ? 0 : arry.Length;
            uint crc = CRC.CRC32_04C11DB7(0xFFFFFFFF, arry ?? new byte[0], 0, length);
            AddTextNode(module, "CRC", string.Format("0x{0:X8}", crc));
            AddTextNode(module, "Size", length.ToString());
            AddTextNode(module, "Start", string.Format("0x{0:X8}", addr));
            AddTextNode(module, "Page", page.ToString());
            AddData(module, arry);
            node.AppendChild(module);
        }

        private XmlNode NewModule(string[] names, string file)
        {
            XmlNode module = XMLDom.CreateElement("Module");
            foreach (string name in names)
            {
                AddTextNode(module, "Name", name);
            }
            if (file != null)
            {
                AddTextNode(module, "FileName", file);
            }
            return module;
        }

        private void AddData(XmlNode module, byte[] arry)
        {
            AddTextNode(module, "Data", Convert.ToBase64String(arry ?? new byte[0]));
        }

        /// <summary>
        /// Asks for a device file, starting in path, and returns the device it describes, read by
        /// that device's own Import; null when cancelled or unreadable. message tells what was not
        /// imported.
        /// </summary>
        public object Import()
        {
            string filepath;
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Filter;
                if (Directory.Exists(path))
                {
                    ofd.InitialDirectory = path;
                }
                if (ofd.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(ofd.FileName))
                {
                    message = Resource.ImportCancel;
                    return null;
                }
                filepath = ofd.FileName;
            }
            try
            {
                XMLDom = new XmlDocument();
                XMLDom.XmlResolver = null;
                XMLDom.Load(filepath);
                XmlNode node = XMLDom.DocumentElement.SelectSingleNode("Device");
                ProductDspBase product = NewProduct(ReadXmlNodeText(node, "DeviceType"));
                if (product == null)
                {
                    message = string.Format("{0}\n{1}\n", Resource.ImportCancel, Resource.Type);
                    return null;
                }
                string error = product.Import(node);
                name = Path.GetFileName(filepath);
                path = Path.GetDirectoryName(filepath);
                message = string.Format("{0}:{1}\n{2}", Resource.FileImported, filepath, error);
                return product;
            }
            catch (Exception ex)
            {
                message = string.Format("{0}\n{1}\n", Resource.ImportCancel, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A new offline device of the type Export wrote (its class name).
        /// </summary>
        private static ProductDspBase NewProduct(string type)
        {
            switch (type)
            {
                case "WindowsFormsDSP.ProductDspd":
                    return ProductDspBase.ProductInit(DspClass.DSPD);
                case "WindowsFormsDSP.ProductDspp":
                    return ProductDspBase.ProductInit(DspClass.DSPP);
                case "WindowsFormsDSP.ProductDspt":
                    return ProductDspBase.ProductInit(DspClass.DSPT);
                case "WindowsFormsDSP.ProductCCnD":
                    return ProductDspBase.ProductInit(DspClass.CCnD);
                case "WindowsFormsDSP.ProductDspx":
                    return new ProductDspx();
            }
            return null;
        }

        /// <summary>
        /// Asks for a file name, starting in path, and writes the device to it.
        /// </summary>
        public void Export(ProductDspBase product)
        {
            string filepath;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = Filter;
                if (Directory.Exists(path))
                {
                    sfd.InitialDirectory = path;
                }
                if (sfd.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(sfd.FileName))
                {
                    message = Resource.ExportCancel;
                    return;
                }
                filepath = sfd.FileName;
            }
            Export(product, filepath);
        }

        /// <summary>
        /// Writes the device to file with no dialog; path and name then name that file.
        /// </summary>
        public void Export(ProductDspBase product, string file)
        {
            try
            {
                XMLDom = new XmlDocument();
                XMLDom.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><AudioManage></AudioManage>");
                product.Export(this);
                XMLDom.Save(file);
                name = Path.GetFileName(file);
                path = Path.GetDirectoryName(file);
                message = string.Format("{0}:{1}\n", Resource.FileExported, file);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
        }
    }
}
