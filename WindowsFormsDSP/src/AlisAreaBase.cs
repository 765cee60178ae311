namespace WindowsFormsDSP
{
    /// <summary>
    /// 别名区: the device's alias block as bytes (arry) and as fields. Each model's subclass sizes
    /// arry and keeps the alias bytes in step when Alias1 is set.
    /// </summary>
    public abstract class AlisAreaBase
    {
        public byte[] arry;
        /// <summary>
        /// Empty rather than null, so UpDataToArry can encode it before any alias is read.
        /// </summary>
        protected string alias1 = "";
        /// <summary>
        /// 开机是否进入开发模式; only bit 0 is stored.
        /// </summary>
        public byte keyDir;

        public virtual string Alias1
        {
            get { return alias1; }
            set { alias1 = value; }
        }
    }
}
