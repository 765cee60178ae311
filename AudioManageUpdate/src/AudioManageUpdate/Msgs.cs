/*
 * A plain data holder of five public string fields, with no behaviour of its own.
 */
namespace AudioManageUpdate
{
    public class Msgs
    {
        public string appx_oper;
        public string appx_path;
        public string appx_name;
        public string appx_vers;
        public string appx_loca;
    }
}
