using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace AudioManageUpdate
{
    /// <summary>
    /// 从更新服务器下载文件. The server's address is the UpdateServer setting of
    /// AudioManageUpdate.exe.config; a path below it names a folder or a file of the server.
    /// Both downloads return null on success, else the error text.
    /// </summary>
    public static class UpdateHttp
    {
        /// <summary>
        /// Receives one line of progress text; DownloadOneFileAsync sends "Download file:" plus the
        /// file name before each file.
        /// </summary>
        public static VoidFuncString EventString;
        /// <summary>
        /// Read once, when the class is first used. A missing setting leaves null, and every
        /// download then fails with an error text from the catch.
        /// </summary>
        public static string ServerUrl = ConfigurationManager.AppSettings["UpdateServer"];
        /// <summary>
        /// One client is shared by all downloads, including the nested folder calls.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// 下载 remoteDir 下的一个文件到 localDir
        /// </summary>
        public static async Task<string> DownloadOneFileAsync(string remoteDir, string localDir, string file)
        {
            try
            {
                EventString?.Invoke("Download file:" + file);
                // The reply is a JSON object whose content field holds the whole file as Base64.
                // The file is decoded in memory and then written over any file of that name in
                // localDir.
                GiteeFileJson json = JsonConvert.DeserializeObject<GiteeFileJson>(await GetAsync(remoteDir + "/" + file));
                File.WriteAllBytes(Path.Combine(localDir, file), Convert.FromBase64String(json.content));
                return null;
            }
            catch (Exception ex)
            {
                return "文件" + file + "下载失败: " + ex.Message;
            }
        }

        /// <summary>
        /// 下载 remoteDir 下的文件及子文件夹到 localDir; files 为 null 时下载全部文件
        /// </summary>
        public static async Task<string> DownloadMultFileAsync(string[] files, string remoteDir, string localDir)
        {
            try
            {
                // The folder listing is a JSON array of entries with a name and a type. A "dir"
                // entry is fetched again with files null, so a subfolder is always taken whole
                // even when files filters the top level.
                GiteeFileJson[] list = JsonConvert.DeserializeObject<GiteeFileJson[]>(await GetAsync(remoteDir));
                foreach (GiteeFileJson item in list)
                {
                    if (files != null && Array.IndexOf(files, item.name) < 0) continue;
                    string res;
                    if (item.type == "dir")
                    {
                        string sub = Path.Combine(localDir, item.name);
                        Directory.CreateDirectory(sub);
                        res = await DownloadMultFileAsync(null, remoteDir + "/" + item.name, sub);
                    }
                    else
                        res = await DownloadOneFileAsync(remoteDir, localDir, item.name);
                    // The first failure ends the walk and its text is returned. Files already
                    // written stay on disk.
                    if (!string.IsNullOrEmpty(res)) return res;
                }
                return null;
            }
            catch (Exception ex)
            {
                return "文件夹" + remoteDir + "下载失败: " + ex.Message;
            }
        }

        private static async Task<string> GetAsync(string path)
        {
            // TrimEnd keeps a trailing '/' in the setting from doubling the separator. A
            // non-success status becomes an exception with the code and reason, which the callers
            // turn into error text.
            using (HttpResponseMessage resp = await client.GetAsync(ServerUrl.TrimEnd('/') + "/" + path))
            {
                if (!resp.IsSuccessStatusCode)
                    throw new Exception((int)resp.StatusCode + " " + resp.ReasonPhrase);
                return await resp.Content.ReadAsStringAsync();
            }
        }
    }
}
