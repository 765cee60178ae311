namespace AudioManageUpdate
{
    /// <summary>
    /// One entry of the update server's repository-contents answer: a file path gives one such
    /// object with its content in base64, a folder path gives a list of them without content.
    /// </summary>
    public class GiteeFileJson
    {
        public string type;
        public string name;
        public string content;
    }
}
