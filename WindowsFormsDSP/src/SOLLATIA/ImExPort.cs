using System;
using System.IO;
using System.Windows.Forms;
using WindowsFormsDSP;

namespace SOLLATIA
{
    /// <summary>
    /// Base of the file import and export classes: the result text for the user (message), the
    /// folder and file name of the last file used (path, name), and the data read or to be
    /// written (tag). tag is dynamic because the callers use it directly as what it holds: a
    /// byte[] (BitConverter, Array.Copy), a double[], a string or a HexFile.
    /// </summary>
    public class ImExPort
    {
        public string message;
        public string path;
        public string name;
        public dynamic tag;

        /// <summary>
        /// Asks for an Intel HEX file, starting in path, and reads it into tag as a HexFile. A bad
        /// record stops the import with its error text in message.
        /// </summary>
        public ImExResult ImportHex(string filter)
        {
            string filepath;
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = filter;
                if (Directory.Exists(path))
                {
                    ofd.InitialDirectory = path;
                }
                if (ofd.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(ofd.FileName))
                {
                    message = Resource.ImportCancel;
                    return ImExResult.Canceled;
                }
                filepath = ofd.FileName;
            }

            HexFile hex = new HexFile();
            hex.name = Path.GetFileName(filepath);
            try
            {
                foreach (string text in File.ReadAllLines(filepath))
                {
                    string str = text.Trim();
                    if (str.Length == 0)
                    {
                        continue;
                    }
                    HexLine line = new HexLine(str);
                    if (line.code != HexError.None)
                    {
                        message = string.Format("{0}\n{1}\n", Resource.ImportCancel, line.errStr);
                        return ImExResult.Error;
                    }
                    if (!hex.Add(line))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                message = string.Format("{0}\n{1}\n", Resource.ImportCancel, ex.Message);
                return ImExResult.Error;
            }

            tag = hex;
            name = hex.name;
            path = Path.GetDirectoryName(filepath);
            message = string.Format("HEX {0}:{1}\n", Resource.FileImported, filepath);
            return ImExResult.Successful;
        }
    }
}
