namespace WindowsFormsDSP
{
    /// <summary>
    /// The page a JumpPage request asks for: the block (Func) and its 0-based channel (Chan).
    /// Shared blocks such as the router pass channel 0.
    /// </summary>
    public class PageClass
    {
        public readonly ButtonFuncCode Func;
        public readonly int Chan;

        public PageClass(ButtonFuncCode func, int chan)
        {
            Func = func;
            Chan = chan;
        }
    }
}
