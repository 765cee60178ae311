/*
 * Pairs a source with a destination and id; the constructor sets only the source.
 */
namespace GALRONIX {
    public class P2P
    {
        public MsgSource dest;
        public MsgSource source;
        public string uid;
        public P2P(MsgSource sr)
        {
            this.source = sr;
        }
    }
}
