/*
 * Reads and writes DSP parameter files, either through file dialogs or at given paths, and keeps
 * each outcome in the inherited fields tag, message, name and path. A binary import reads the
 * whole file and compares its length with one of the area Size values. It then checks a start flag
 * and a CRC16 before the bytes count as good. FIR import instead parses numbers from a text file
 * into a double array in tag. The export methods write whatever tag holds, and the single-file
 * exports also write the txt field beside the binary as a readable file. Callers read message
 * after every call and must fill tag before any export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SOLLATIA;
using System.IO;
using System.Text.RegularExpressions;
using SyveTro;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Members marked new hide the base ImExPort versions, so a call made through an ImExPort
    /// reference reaches the base method, not these.
    /// </summary>
    public  class ImExportBinary : SOLLATIA.ImExPort
    {
        /// <summary>
        /// When txt is not null, each single export writes it to a second text file next to the
        /// binary. When it is null, only the binary is written.
        /// </summary>
        public string txt;                  //欲导出的文本
        /// <summary>
        /// Used unchanged as the dialog filter by Import and Export. It must be in the
        /// "label|pattern" form that the file dialogs accept, or setting Filter throws.
        /// </summary>
        public string type;
        /// <summary>
        /// Set only by an export that wrote txt: the binary's file name with its extension swapped
        /// for the text suffix, so "b.preset" gives "b preset.txt".
        /// </summary>
        public string name_txt;
        /// <summary>
        /// Asks for a file and passes its folder and name to the two-argument overload. The
        /// ShowDialog result is not checked, so a cancel is seen only as an empty FileName.
        /// </summary>
        public new ImExResult ImportPreset()
        {
            string filepath = null;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Preset File|*.preset|All Files|*.*";
            ofd.ShowDialog();
            filepath = ofd.FileName;
            ofd.Dispose();
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            // SafeFileName is the bare file name. Removing it from the full path leaves the folder
            // with its trailing separator, which the overload joins back by plain concatenation.
            name = ofd.SafeFileName;
            path = filepath.Replace(name, "");
            return ImportPreset(path, name);
        }
        /// <summary>
        /// Accepts a file of exactly DspdParaArea.Size bytes, or one 8 bytes longer, from which the
        /// payload is taken at offset 6. The last two payload bytes must equal the CRC16 of all
        /// bytes before them. On success the payload goes to tag.
        /// </summary>
        public new ImExResult ImportPreset(string path, string name)
        {
            this.path = path;
            this.name = name;
            // path must end with a separator, because the two parts are joined without
            // Path.Combine.
            string filepath = path + name;
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            FileStream fs = null;
            BinaryReader br = null;
            byte[] data = null;
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process has it
                // open for writing.
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);
                FileInfo fileInfo = new FileInfo(filepath);
                long fileLen = fileInfo.Length;
                // Any other size writes a length message and leaves data null. The message check
                // below then returns before the CRC step touches data.
                if (fileLen == DspdParaArea.Size)
                {
                    data = br.ReadBytes((int)fileLen);
                }
                else if (fileLen == DspdParaArea.Size + 8)
                {
                    byte[] temp = br.ReadBytes((int)fileLen); //读取文件数据

                    data = new byte[DspdParaArea.Size];
                    // Copies DspdParaArea.Size bytes starting at offset 6 (8 - 2). For a file of
                    // Size + 8 bytes, this drops the first 6 bytes and the last 2.
                    Buffer.BlockCopy(temp, 8 - 2, data, 0, DspdParaArea.Size);
                }
                else
                {
                    // The length is shown in hexadecimal, so a 300-byte file is reported as 0x12C.
                    message = string.Format("Preset{0}\n{1}=0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, fs.Length);
                }
            }
            catch (System.Exception ex)
            {
                // An I/O failure is reported only through message. The finally block still closes
                // the reader and the stream.
                message = ex.Message;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    // Closing the reader also closes fs, so the later fs.Close and the Dispose
                    // calls act on objects that are already closed. Both types accept that.
                    br.Close();
                }
                br?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }

            // The read step signals failure only through message. Any text there, including the
            // length mismatch, becomes Error at this point.
            if (!string.IsNullOrEmpty(message))
            {
                return ImExResult.Error;
            }
            ushort crc = 0;
            // Seed 0 and a range of bytes 0 to Size - 3. The stored value is the last two bytes,
            // read by BitConverter in the machine's byte order.
            crc = SyveTro.CRC.CRC16_1021(0, data, 0, DspdParaArea.Size - 2);
            if (BitConverter.ToUInt16(data, DspdParaArea.Size - 2) != crc)
            {
                message = string.Format("{0}\n{1}\n", Resource.ImportCancel, Resource.CRCCheckError);
                return ImExResult.Error;
            }

            message = string.Format("{0}:{1}\n", Resource.FileImported, filepath);
            // tag receives the payload only after both checks pass, so a failed preset import
            // leaves the earlier tag in place.
            tag = data;
            return ImExResult.Successful;
        }
        /// <summary>
        /// Writes tag, which must be a byte array, to the chosen file and records its name and
        /// folder. If txt is set, it then writes txt beside the binary at the path that TextPath
        /// builds.
        /// </summary>
        public new void ExportPreset()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Preset File|*.preset|All Files|*.*";
            sfd.ShowDialog();
            string filepath = sfd.FileName;
            // A cancel returns with ExportCancel and changes neither name nor path.
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }
            // FileMode.Create truncates an existing file of the same name, or creates a new one.
            FileStream fs = new FileStream(filepath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            // The cast throws InvalidCastException if tag holds something else, such as the double
            // array that ImportFIR leaves there.
            byte[] array = (byte[])tag;
            bw.Write(array);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();

            // message is appended to rather than replaced, so text from earlier calls stays in
            // front of it.
            message += string.Format("Preset {0}：{1}\n", Resource.FileExported, filepath);

            // Splits on the last directory separator, so name and path match what a later import or export
            // dialog expects.
            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));

            if (txt == null)
            {
                return;
            }

            // For example, "b.preset" becomes "b preset.txt". A name without ".preset" gets "
            // preset.txt" appended.
            filepath = TextPath(filepath, "preset");
            FileStream fst = new FileStream(filepath, FileMode.Create);
            // Encoding.Default depends on the runtime and the system settings, so the text file's
            // encoding can differ between machines.
            StreamWriter swt = new StreamWriter(fst, Encoding.Default);
            swt.Write(txt);
            swt.Flush();
            swt.Close();
            fst.Close();
            fst.Dispose();

            message += string.Format("txt {0}：{1}\n", Resource.FileExported, filepath);
            // For example, "b.preset" gives "b preset.txt".
            name_txt = name.Replace(".preset", " preset.txt");
        }
        /// <summary>
        /// Opens the dialog in the folder held in path from the last call, then hands the chosen
        /// folder and name to the two-argument overload.
        /// </summary>
        public ImExResult ImportSchme()
        {
            string filepath = null;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Resource.SchmeFile;
            ofd.InitialDirectory = path;
            ofd.ShowDialog();
            filepath = ofd.FileName;
            ofd.Dispose();
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            name = ofd.SafeFileName;
            path = filepath.Replace(name, "");
            return ImportSchme(path, name);
        }
        /// <summary>
        /// Accepts a file of DsppSchmeArea.Size or DspxSchmeArea.Size bytes. Bytes 0-3 must equal
        /// the matching StartBlock, and bytes 4-5 must equal the CRC16 (seed 0) of every byte from
        /// offset 6 to the end.
        /// </summary>
        public ImExResult ImportSchme(string path, string name)
        {
            this.name = name;
            this.path = path;
            // Path.Combine adds a separator when path lacks one, so this overload works with or
            // without a trailing separator.
            string filepath = Path.Combine(path,name);
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            FileStream fs = null;
            BinaryReader br = null;
            byte[] data = null;
            int count = 0;
            try
            {
                FileInfo fileInfo = new FileInfo(filepath);
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);
                long fileLen = fileInfo.Length;
                if (fileLen == DsppSchmeArea.Size || fileLen == DspxSchmeArea.Size)
                {
                    // The length is kept so that the flag check can tell which of the two layouts
                    // was read.
                    count = (int)fileLen;
                    // tag is set as soon as the bytes are read, before the flag and CRC checks, so
                    // a file that fails those checks still replaces tag.
                    tag = data = br.ReadBytes((int)fileLen);
                }
                else
                {
                    message = string.Format("Schme {0}\n{1}=0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, fs.Length);
                }
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    br.Close();
                }
                br?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }
            if (!string.IsNullOrEmpty(message))
            {
                return ImExResult.Error;
            }
            ushort crc = 0;
            // For a file of N bytes, the CRC covers N - 6 bytes starting at offset 6, which skips
            // the 4-byte flag and the 2-byte stored CRC.
            crc = SyveTro.CRC.CRC16_1021(0, data, 6, count - 6);
            // && binds tighter than ||, so this reads as (Dspp size and Dspp flag mismatch) or
            // (Dspx size and Dspx flag mismatch).
            if (count == DsppSchmeArea.Size && DsppSchmeArea.StartBlock != BitConverter.ToUInt32(data, 0)|| count == DspxSchmeArea.Size && DspxSchmeArea.StartBlock != BitConverter.ToUInt32(data, 0))
            {
                message = string.Format("Schme {0}\n{1}\n", Resource.ImportCancel, Resource.StartFlagError);
                return ImExResult.Error;
            }
            if (crc != BitConverter.ToUInt16(data, 4))
            {
                message = string.Format("Schme {0}\n{1}\n", Resource.ImportCancel, Resource.CRCCheckError);
                return ImExResult.Error;
            }

            message = string.Format("Schme {0}:{1}\n", Resource.FileImported, filepath);
            // name and path are taken again from the full path, so path ends up without the
            // trailing separator it had on entry.
            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));
            return ImExResult.Successful;
        }
        /// <summary>
        /// Same steps as ExportPreset, but with the scheme filter and the "schme" text suffix. tag
        /// must hold a byte array.
        /// </summary>
        public new void ExportSchme()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = Resource.SchmeFile;
            sfd.ShowDialog();
            string filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write((byte[])tag);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();

            message += string.Format("Schme {0}：{1}\n", Resource.FileExported, filepath);

            // The dialog returns a full path, so a separator is found. For "D:\x\s.schme", name
            // becomes "s.schme" and path becomes "D:\x".
            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));

            if (txt == null)
            {
                return;
            }

            // "s.schme" becomes "s schme.txt", and a name without ".schme" gets " schme.txt"
            // appended.
            filepath = TextPath(filepath, "schme");
            FileStream fst = new FileStream(filepath, FileMode.Create);
            StreamWriter swt = new StreamWriter(fst, Encoding.Default);
            swt.Write(txt);
            swt.Flush();
            swt.Close();
            fst.Close();
            fst.Dispose();
            message += string.Format("Text {0}：{1}\n", Resource.FileExported, filepath);
            name_txt = name.Replace(".schme", " schme.txt");
        }
        /// <summary>
        /// Uses Resource.PresetFile as its filter and starts in the folder held in path, then
        /// passes the choice to the overload.
        /// </summary>
        public ImExResult ImportPara()
        {
            string filepath = null;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Resource.PresetFile;
            ofd.InitialDirectory = path;
            ofd.ShowDialog();
            filepath = ofd.FileName;
            ofd.Dispose();
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            name = ofd.SafeFileName;
            path = filepath.Replace(name, "");
            return ImportPara(path, name);
        }
        /// <summary>
        /// Accepts DsppParaArea.Size, DspxParaArea.Size or DsptParaArea.Size bytes unchanged, or
        /// DsppParaArea.Size + 8 bytes trimmed from offset 6. Each accepted file is checked against
        /// DsppParaArea.StartBlock in bytes 0-3 and against a CRC16 (seed 0) over bytes 6 onward,
        /// stored in bytes 4-5.
        /// </summary>
        public ImExResult ImportPara(string path, string name)
        {
            this.path = path;
            this.name = name;
            // Plain concatenation, so path must end with a separator, as the dialog overload
            // supplies.
            string filepath = path + name;
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            FileStream fs = null;
            BinaryReader br = null;
            byte[] data = null;
            try
            {
                FileInfo fileInfo = new FileInfo(filepath);
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);
                long fileLen = fileInfo.Length;
                // The first two branches do the same thing. The size only decides whether the file
                // is accepted at all.
                if (fileLen == DsppParaArea.Size || fileLen == DspxParaArea.Size)
                {
                    // tag is set before the flag and CRC checks, so a file that fails them still
                    // replaces it.
                    tag = data = br.ReadBytes((int)fileLen);
                }
                else if (fileLen == DsptParaArea.Size)
                {
                    tag = data = br.ReadBytes((int)fileLen);
                }
                else if (fileLen == DsppParaArea.Size + 8)
                {
                    byte[] temp = br.ReadBytes((int)fileLen); //读取文件数据

                    tag = data = new byte[DsppParaArea.Size];
                    // For a file of DsppParaArea.Size + 8 bytes, bytes 6 through Size + 5 are
                    // kept, and the 6 leading bytes and 2 trailing bytes are dropped.
                    Buffer.BlockCopy(temp, 8 - 2, data, 0, DsppParaArea.Size);
                }
                else
                {
                    message = string.Format("{0}:{1} 0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, fs.Length);
                }
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    br.Close();
                }
                br?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }

            if (!string.IsNullOrEmpty(message))
            {
                return ImExResult.Error;
            }
            ushort crc = 0;
            // data.Length serves as the count here, because after trimming data holds exactly the
            // accepted length.
            crc =  SyveTro.CRC.CRC16_1021(0, data, 6, data.Length - 6);
            // Only DsppParaArea.StartBlock is compared, whichever of the accepted sizes was read.
            if (DsppParaArea.StartBlock != BitConverter.ToUInt32(data, 0))
            {
                message = string.Format("Preset {0}\n{1}\n", Resource.ImportCancel, Resource.StartFlagError);
                return ImExResult.Error;
            }
            if (crc != BitConverter.ToUInt16(data, 4 ))
            {
                message = string.Format("Preset {0}\n{1}\n", Resource.ImportCancel, Resource.CRCCheckError);
                return ImExResult.Error;
            }

            message = string.Format("{0}:{1}\n", Resource.FileImported, filepath);
            return ImExResult.Successful;
        }
        /// <summary>
        /// Same steps as ExportPreset, using the PresetFile filter. The text goes to a "
        /// preset.txt" file beside the binary.
        /// </summary>
        public new void ExportPara()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = Resource.PresetFile;
            saveFileDialog.ShowDialog();
            string filepath = saveFileDialog.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write((byte[])tag);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();

            message += string.Format("{0}:{1}\n", Resource.FileExported, filepath);

            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));

            if (txt == null)
            {
                return;
            }

            filepath = TextPath(filepath, "preset");
            FileStream fst = new FileStream(filepath, FileMode.Create);
            StreamWriter swt = new StreamWriter(fst, Encoding.Default);
            swt.Write(txt);
            swt.Flush();
            swt.Close();
            fst.Close();
            fst.Dispose();
            message += string.Format("Text{0}:{1}\n", Resource.FileExported, filepath);
            name_txt = name.Replace(".preset", " preset.txt");
        }
        /// <summary>
        /// Reads and checks the file itself rather than calling the overload. An environment file
        /// has a 2-byte start flag at offset 0 and a 2-byte CRC at offset 2, and DsptEnvrArea.Size
        /// is its only accepted length.
        /// </summary>
        public new ImExResult ImportEnvr()
        {
            string filepath = null;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Resource.EnvrFile;
            ofd.InitialDirectory = path;
            ofd.ShowDialog();
            filepath = ofd.FileName;
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            FileStream fs = null;
            BinaryReader br = null;
            byte[] data = null;
            try
            {
                FileInfo fileInfo = new FileInfo(filepath);
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);
                long fileLen = fileInfo.Length;
                if (fileLen == DsptEnvrArea.Size)
                {
                    // tag is filled before the flag and CRC checks, as in the scheme import.
                    tag = data = br.ReadBytes((int)fileLen);
                }
                else
                {
                    message = string.Format("{0}:{1} 0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, fs.Length);
                }
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    br.Close();
                }
                br?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }

            if (!string.IsNullOrEmpty(message))
            {
                return ImExResult.Error;
            }
            ushort crc1 = 0;
            ushort crc2 = 0;
            ushort startflag = 0;

            // The CRC starts from seed 0xFFFF, where the scheme and parameter imports use 0, and
            // covers bytes 4 to DsptEnvrArea.Size - 1.
            crc1 = SyveTro.CRC.CRC16_1021(0xffff, data, 4, DsptEnvrArea.Size - 4);
            crc2 = BitConverter.ToUInt16(data, 2);

            startflag = BitConverter.ToUInt16(data, 0);
            // The flag here is only 16 bits, unlike the 32-bit flags compared in the scheme and
            // parameter imports.
            if (DsptEnvrArea.StartBlock != startflag)
            {
                message = string.Format("Envr {0}\n{1}\n", Resource.ImportCancel, Resource.StartFlagError);
                return ImExResult.Error;
            }
            if (crc1 != crc2)
            {
                message = string.Format("Envr {0}\n{1}\n", Resource.ImportCancel, Resource.CRCCheckError);
                return ImExResult.Error;
            }

            message = string.Format("{0}:{1}\n", Resource.FileImported, filepath);
            // name and path change only on success, so a rejected file leaves the earlier folder
            // for the next dialog.
            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));
            return ImExResult.Successful;
        }
        /// <summary>
        /// Same checks as the dialog version. The path is built by concatenation, so path must end
        /// with a separator, and name and path keep the values passed in.
        /// </summary>
        public ImExResult ImportEnvr(string path, string name)
        {
            this.path = path;
            this.name = name;
            string filepath = path + name;
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            FileStream fs = null;
            BinaryReader br = null;
            byte[] data = null;
            try
            {
                FileInfo fileInfo = new FileInfo(filepath);
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);
                long fileLen = fileInfo.Length;
                if (fileLen == DsptEnvrArea.Size)
                {
                    tag = data = br.ReadBytes((int)fileLen);
                }
                else
                {
                    message = string.Format("{0}:{1} 0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, fs.Length);
                }
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    br.Close();
                }
                br?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }

            if (!string.IsNullOrEmpty(message))
            {
                return ImExResult.Error;
            }
            ushort crc1 = 0;
            ushort crc2 = 0;
            ushort startflag = 0;
            crc1 = SyveTro.CRC.CRC16_1021(0xffff, data, 4, DsptEnvrArea.Size - 4);
            crc2 = BitConverter.ToUInt16(data, 2);

            startflag = BitConverter.ToUInt16(data, 0);
            if (DsptEnvrArea.StartBlock != startflag)
            {
                message = string.Format("Envr {0}\n{1}\n", Resource.ImportCancel, Resource.StartFlagError);
                return ImExResult.Error;
            }
            if (crc1 != crc2)
            {
                message = string.Format("Envr {0}\n{1}\n", Resource.ImportCancel, Resource.CRCCheckError);
                return ImExResult.Error;
            }

            message = string.Format("{0}:{1}\n", Resource.FileImported, filepath);
            return ImExResult.Successful;
        }
        /// <summary>
        /// Same steps as ExportPreset, with the environment filter and the "envr" text suffix. tag
        /// must hold a byte array.
        /// </summary>
        public new void ExportEnvr()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = Resource.EnvrFile;
            sfd.ShowDialog();
            string filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write((byte[])tag);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();

            message += string.Format("{0}:{1}\n", Resource.FileExported, filepath);

            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));

            if (txt == null)
            {
                return;
            }

            // "e.envr" becomes "e envr.txt".
            filepath = TextPath(filepath, "envr");
            FileStream fst = new FileStream(filepath, FileMode.Create);
            StreamWriter swt = new StreamWriter(fst, Encoding.Default);
            swt.Write(txt);
            swt.Flush();
            swt.Close();
            fst.Close();
            fst.Dispose();
            message += string.Format("Text{0}:{1}\n", Resource.FileExported, filepath);
            name_txt = name.Replace(".envr", " envr.txt");
        }
        /// <summary>
        /// Writes array1 and array2 as "&lt;base&gt;.schme" and "&lt;base&gt;.preset", then str1
        /// and str2 as "&lt;base&gt; schme.txt" and "&lt;base&gt; preset.txt", all from one chosen
        /// base name. It uses neither tag nor txt, and leaves name and path unchanged.
        /// </summary>
        public new void ExportSchmeAndPara(byte[] array1, byte[] array2, string str1, string str2)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // The extensions are appended to whatever name the user typed, so choosing "x.schme"
            // produces "x.schme.schme".
            sfd.Filter = "DSP-PRO File|*.*";
            sfd.InitialDirectory = path;
            sfd.ShowDialog();
            string filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }

            // The files are written one after another with no try block. An exception part way
            // through leaves the earlier files written and stops the rest.
            FileStream fs1 = new FileStream(filepath + ".schme", FileMode.Create);
            BinaryWriter bw1 = new BinaryWriter(fs1);
            bw1.Write(array1);
            bw1.Flush();
            bw1.Close();
            bw1.Dispose();
            fs1.Close();
            fs1.Dispose();

            message += string.Format("Schme {0}:{1}.schme\n", Resource.FileExported, filepath);
           
            FileStream fs2 = new FileStream(filepath + ".preset", FileMode.Create);
            BinaryWriter bw2 = new BinaryWriter(fs2);
            bw2.Write(array2);
            bw2.Flush();
            bw2.Close();
            bw2.Dispose();
            fs2.Close();
            fs2.Dispose();

            message += string.Format("Preset {0}:{1}.preset\n", Resource.FileExported, filepath);

            FileStream fs3 = new FileStream(filepath + " schme.txt", FileMode.Create);
            StreamWriter sw1 = new StreamWriter(fs3, Encoding.Default);
            // A null str1 writes nothing, since TextWriter.Write ignores a null string, and leaves
            // an empty text file.
            sw1.Write(str1);
            sw1.Flush();
            sw1.Close();
            fs3.Close();
            fs3.Dispose();
            message += string.Format("Txt {0}:{1} schme.txt\n", Resource.FileExported, filepath);
          
            FileStream fs4 = new FileStream(filepath + " preset.txt", FileMode.Create);
            StreamWriter sw2 = new StreamWriter(fs4, Encoding.Default);
            sw2.Write(str2);
            sw2.Flush();
            sw2.Close();
            fs4.Close();
            fs4.Dispose();
            message += string.Format("Text {0}:{1} preset.txt\n", Resource.FileExported, filepath);
        }
        /// <summary>
        /// Adds array3 as "&lt;base&gt;.envr" and str3 as "&lt;base&gt; envr.txt" to the four files
        /// of the other overload, making six files, and afterwards stores the chosen folder in
        /// path.
        /// </summary>
        public new void ExportSchmeAndPara(byte[] array1, byte[] array2, byte[] array3, string str1, string str2, string str3)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "DSP-T File|*.*";
            sfd.InitialDirectory = path;
            sfd.ShowDialog();
            string filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }

            FileStream fs1 = new FileStream(filepath + ".schme", FileMode.Create);
            BinaryWriter bw1 = new BinaryWriter(fs1);
            bw1.Write(array1);
            bw1.Flush();
            bw1.Close();
            bw1.Dispose();
            fs1.Close();
            fs1.Dispose();

            message += string.Format("Schme {0}:{1}.schme\n", Resource.FileExported, filepath);

            FileStream fs2 = new FileStream(filepath + ".preset", FileMode.Create);
            BinaryWriter bw2 = new BinaryWriter(fs2);
            bw2.Write(array2);
            bw2.Flush();
            bw2.Close();
            bw2.Dispose();
            fs2.Close();
            fs2.Dispose();

            message += string.Format("Preset {0}:{1}.preset\n", Resource.FileExported, filepath);

            FileStream fs3 = new FileStream(filepath + ".envr", FileMode.Create);
            BinaryWriter bw3 = new BinaryWriter(fs3);
            bw3.Write(array3);
            bw3.Flush();
            bw3.Close();
            bw3.Dispose();
            fs3.Close();
            fs3.Dispose();

            message += string.Format("Preset {0}:{1}.envr\n", Resource.FileExported, filepath);

            FileStream fs4 = new FileStream(filepath + " schme.txt", FileMode.Create);
            StreamWriter sw1 = new StreamWriter(fs4, Encoding.Default);
            sw1.Write(str1);
            sw1.Flush();
            sw1.Close();
            fs4.Close();
            fs4.Dispose();
            message += string.Format("Txt {0}:{1} schme.txt\n", Resource.FileExported, filepath);

            FileStream fs5 = new FileStream(filepath + " preset.txt", FileMode.Create);
            StreamWriter sw2 = new StreamWriter(fs5, Encoding.Default);
            sw2.Write(str2);
            sw2.Flush();
            sw2.Close();
            fs5.Close();
            fs5.Dispose();
            message += string.Format("Text {0}:{1} preset.txt\n", Resource.FileExported, filepath);

            FileStream fs6 = new FileStream(filepath + " envr.txt", FileMode.Create);
            StreamWriter sw3 = new StreamWriter(fs6, Encoding.Default);
            sw3.Write(str3);
            sw3.Flush();
            sw3.Close();
            fs6.Close();
            fs6.Dispose();
            message += string.Format("Text {0}:{1} envr.txt\n", Resource.FileExported, filepath);

            // Only path is updated, and it loses its trailing separator. name keeps its earlier
            // value.
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));
        }
        /// <summary>
        /// Reads the whole file into tag with no length, flag or CRC check. Any exception becomes
        /// message and Error.
        /// </summary>
        public ImExResult ImportBin(string path, string name)
        {
            this.name = name;
            this.path = path;
            string filepath = Path.Combine(path, name);
            if (string.IsNullOrEmpty(filepath))
            {
                message = Resource.ImportCancel;
                return ImExResult.Canceled;
            }
            FileStream fs = null;
            BinaryReader br = null;
            FileInfo fileInfo = null;
            byte[] data = null;

            try
            {
                fileInfo = new FileInfo(filepath);
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);

                // A zero-length file gives an empty array and still counts as a success.
                tag = data = br.ReadBytes((int)fileInfo.Length);
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    br.Close();
                }
                br?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }
            if (!string.IsNullOrEmpty(message))
            {
                return ImExResult.Error;
            }

            message = string.Format("Schme {0}:{1}\n", Resource.FileImported, filepath);
            return ImExResult.Successful;
        }
        /// <summary>
        /// Writes tag to path combined with name, creating or truncating the file. Nothing is
        /// returned, so the outcome shows only in message: appended to on success, replaced by the
        /// exception text on failure.
        /// </summary>
        public void ExportBin(string path, string name)
        {
            this.name = name;
            this.path = path;
            string filepath = Path.Combine(path, name);
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                fs = new FileStream(filepath, FileMode.Create);
                bw = new BinaryWriter(fs);
                bw.Write((byte[])tag);
                bw.Flush();
                message += string.Format("Bin {0}：{1}\n", Resource.FileExported, filepath);
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }
                bw?.Dispose();
                if (fs != null)
                {
                    fs.Close();
                }
                fs?.Dispose();
            }
        }
        /// <summary>
        /// count enters as the largest allowed tap count and leaves as the number of values read.
        /// rate enters in Hz and is replaced when the file states a sample rate. If path already
        /// names an existing file, it is read without any prompt or dialog.
        /// </summary>
        public ImExResult ImportFIR(ref int count, ref int rate)
        {
            // With count 512 and rate 48000, the prompt shows 512 and "48KHz", because rate /
            // 1000.0 gives 48.
            string strtips = string.Format("{0}\n{1} {2}\n{3}@{4}KHz",
                                                                                   Resource.FIRRequ,
                                                                                   Resource.MaxTaps, count,
                                                                                   Resource.SampleRate, rate / 1000.0);  //格式化字符串
            string filepath = null;
          // File.Exists is false for a folder. A path left as a directory by an earlier call
          // therefore leads to the prompt and the dialog.
          if (File.Exists(path))
            {
                filepath = path;
                name = Path.GetFileName(filepath);
                path = Path.GetDirectoryName(filepath);
            }
          else 
            {
                // Choosing Cancel on the prompt ends the import before any dialog opens.
                if (DialogResult.Cancel == MessageBoxEx.Show(strtips, Resource.ImportTaps, MessageBoxButtons.OKCancel))
                {
                    message = Resource.ImportCancel;
                    return ImExResult.Canceled;
                }
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Csv File|*.csv|Text File|*.txt|All Files|*.*";
                ofd.ShowDialog();
                filepath = ofd.FileName;

                if (filepath == null || filepath == "")
                {
                    message = Resource.ImportCancel;
                    return ImExResult.Canceled;
                }
                // name and path are set before the file is read, so they change even if the import
                // later fails.
                name = Path.GetFileName(filepath);
                path = Path.GetDirectoryName(filepath);
            }

            string str = null;
            try
            {
                StreamReader sr = new StreamReader(filepath);
                FileInfo fileInfo = new FileInfo(filepath);
                // Empty files and files longer than int.MaxValue bytes are rejected with Error
                // before any text is read.
                if (fileInfo.Length <= 0)
                {
                    message = string.Format("{0}\n{1}<=0\n", Resource.ImportCancel, Resource.FileLength);
                    return ImExResult.Error;
                }
                if (fileInfo.Length > int.MaxValue)
                {
                    message = string.Format("{0}\n{1}={2}\n", Resource.ImportCancel, Resource.FileLength, fileInfo.Length);
                    return ImExResult.Error;
                }
                str = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            catch (System.Exception ex)
            {
                message = string.Format("{0}\n", ex.Message);
                return ImExResult.Error;
            }

            // All line endings become '\n', and so do commas unless the current culture uses the
            // comma as its decimal separator, so a CSV row of several values yields one token per
            // value. A two-column gain/phase row therefore adds both numbers.
            str = str.Replace("\r\n", "\n");
            str = str.Replace("\n\r", "\n");
            if (System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator != ",") str = str.Replace(",", "\n");

            int temp = rate;
            // The lookbehind matches digits right after "Sample Rate:" or "Sample rate:" and reads
            // them as kHz, so "Sample Rate:48" sets rate to 48000, and 44.1 keeps only 44. With no
            // match the value is empty, TryParse fails and rate keeps its value.
            if (int.TryParse(Regex.Match(str, "(?<=Sample [R|r]ate:)[0-9]+").Value, out temp))
            {
                rate = temp * 1000;
            }

            // After the replacements, each line holds at most one value, and each comma-separated
            // value stands alone.
            string[] strs = str.Split('\n');
            List<double> data = new List<double>();
            for (int i = 0; i < strs.Length; i++)
            {
                try
                {
                    String svalue;
                    double dvalue;
                    svalue = strs[i];
                    // double.Parse uses the current culture. Lines that fail to parse, such as a
                    // header or a blank line, are skipped by the empty catch.
                    dvalue = double.Parse(svalue);
                    // Insert(0) reverses the order. ExportFIR also writes in reverse, so a file it
                    // wrote reads back in the original tap order, without the leading zeros it
                    // dropped.
                    data.Insert(0, dvalue);
                }
                catch 
                {
                }
            }
            // tag is set even when the count check below fails, so a rejected file still replaces
            // tag with a double array.
            tag = data.ToArray();
            // With count 512, a file of 600 values sets count to 600 and returns Error. A file
            // with no numbers returns Error with count 0.
            if (data.Count == 0 || data.Count > count)
            {
                count = data.Count;
                message = string.Format("{0}\nTaps={1}\n", Resource.ImportCancel, data.Count);
                return ImExResult.Error;
            }
            count = data.Count;
            message = string.Format("{0}：{1}\n", Resource.FileImported, filepath);
            return ImExResult.Successful;
        }
        /// <summary>
        /// Writes tag, which must be a double array, as text. Leading zero taps are dropped, and
        /// the rest are written last index first with 16 decimals, under a header that gives their
        /// count and the rate in kHz.
        /// </summary>
        public void ExportFIR(float rate)
        {
            string filepath = null;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Csv File|*.csv|Text File|*.txt|All Files|*.*";
            sfd.ShowDialog();
            filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }
            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));

            List<string> list = new List<String>();
            bool start = false;
            int startidx = 0;
            double[] fir = (double[])tag;
            for (int i = 0; i < fir.Length; i++)
            {
                // For fir = {0, 0, 0.5, 0.25}, startidx is 2, the file lists 0.25 and then 0.5,
                // and the header says Taps:2.
                if (start == false && fir[i] != 0)
                {
                    start = true;
                    startidx = i;
                }
                if (start == true)
                {
                    // Once writing has started, later zeros are kept, so only leading zeros are
                    // dropped.
                    list.Insert(0, string.Format("{0:F16}",  fir[i]));
                }
            }
            // If every tap is zero, start stays false and startidx stays 0. The header then states
            // fir.Length taps, yet no values follow.
            list.Insert(0, string.Format("Taps:{0} - Sample Rate:{1}KHz", fir.Length - startidx, rate / 1000.0));
            string str = string.Join("\r\n", list);
            try
            {
                FileStream fs = new FileStream(filepath, FileMode.Create);
                // This StreamWriter uses its default UTF-8 encoding, not the Encoding.Default used
                // for the txt exports.
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(str);
                sw.Flush();
                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
                message = string.Format("{0}：{1}\n", Resource.FileExported, filepath);
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
            }
        }
        /// <summary>
        /// Writes gain and phase as two columns per row, last index first. The result text is
        /// returned instead of being put in message, because the method is static.
        /// </summary>
        /// <summary>
        /// The readable text's path beside a binary: ".ext" becomes " ext.txt", and a name without
        /// ".ext" gets " ext.txt" added, so the text never overwrites the binary.
        /// </summary>
        private static string TextPath(string filepath, string ext)
        {
            return filepath.Contains("." + ext) ? filepath.Replace("." + ext, " " + ext + ".txt") : filepath + " " + ext + ".txt";
        }

        /// <summary>
        /// A mismatch between the gain and phase lengths returns the same cancel text as a
        /// cancelled dialog, and nothing is written.
        /// </summary>
        public static string ExportGainPhase(double[] gain, double[] phase)
        {
            string str = "";

            string filepath = null;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Csv文件|*.csv|所有文件|*.*";
            sfd.ShowDialog();
            filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                return "Csv文件导出取消";
            }

            if (gain.Length != phase.Length)
            {
                return "Csv文件导出取消";
            }

            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs); // 实例化StreamWriter对象
            // The header always states 96KHz, whatever rate the data came from.
            sw.Write("Taps:" + gain.Length.ToString() + " - Sample rate:96KHz\r\n");
            for (int i = gain.Length - 1; i >= 0; i--)
            {
                // For gain {1, 2} and phase {10, 20}, the rows come out as 2 with 20, then 1 with
                // 10, each number with 16 decimals.
                sw.Write(string.Format("{0:F16},{1:F16}\r\n", gain[i], phase[i]));
            }
            sw.Flush();
            sw.Close();
            sw.Dispose();
            fs.Close();
            fs.Dispose();
            str = str + "Csv文件已导出：" + filepath + "\n";
            return str;
        }
        /// <summary>
        /// Generic binary import. It reads the whole file, chosen with the type filter, into tag
        /// with no size or checksum test, and returns false on a cancel or on any read exception.
        /// </summary>
        public bool Import()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = type;
            ofd.ShowDialog();
            string filepath = ofd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ImportCancel ;
                return false;
            }

            FileStream fs = null;
            BinaryReader br = null;
            byte[] data = null;

            try
            {
                FileInfo fileInfo = new FileInfo(filepath);
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs);
                long fileLen = fileInfo.Length;

                // A zero-length file gives an empty array and still returns true.
                tag = data = br.ReadBytes((int)fileLen);
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
                return false;
            }
            finally
            {
                //关闭当前读区操作
                if (br != null)
                {
                    br.Close();
                    br.Dispose();
                }
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            // Only a successful read reaches here; it sets the success text and returns true.
            message = "文件已导入：" + filepath + "\n";
            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));
            return true ;
        }
        /// <summary>
        /// Counterpart of Import. It writes tag as bytes to a file chosen with the type filter,
        /// then records the chosen name and folder.
        /// </summary>
        public void Export()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = type;
            sfd.ShowDialog();
            string filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = Resource.ExportCancel;
                return;
            }

            FileStream fs = new FileStream(filepath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);

            bw.Write((byte[])tag);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();

            // Appended rather than replaced, as in the other exports.
            message += "文件已导出：" + filepath + "\n";

            name = filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            path = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar));
        }
        /// <summary>
        /// Writes tag as text. The cast runs before the cancel check, so tag must hold a string or
        /// null; anything else throws before the dialog result is looked at.
        /// </summary>
        public void ExportTxt()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "所有文件|*.*";
            sfd.ShowDialog();
            string str = (string)tag;
            string filepath = sfd.FileName;
            if (filepath == null || filepath == "")
            {
                message = "文件导出取消";
                return;
            }

            // A null or empty string cancels without creating a file.
            if (string.IsNullOrEmpty(str))
            {
                message = "文件导出取消";
                return;
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter bw = new StreamWriter(fs);

            bw.Write(str);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();

            message = "文件已导出：" + filepath + "\n";
        }

        /// <summary>
        /// Delegates to the base ImportHex with the hex filter and rewrites message only on a
        /// cancel. On success or error, message and tag are whatever the base call left.
        /// </summary>
        public new ImExResult ImportHex()
        {
            ImExResult result = base.ImportHex(Resource.HexFile);
            switch (result)
            {
                case ImExResult.Canceled:
                    message = Resource.ImportCancel;
                    break;
                case ImExResult.Successful:   
                    break;
                case ImExResult.Error:    
                    break;
            }
            return result;
        }
    }
}
