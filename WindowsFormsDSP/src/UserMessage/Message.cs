/*
 * Defines message envelopes. P2P addresses a message with a source, a destination and a uid
 * string. BaseMessage is the common base for generic payload carriers that hold one to five typed
 * values in public fields. Each carrier's constructor only stores its arguments, in order.
 */
namespace WindowsFormsDSP.UserMessage
{
    public class P2P
    {
        /// <summary>
        /// 消息目标地址
        /// </summary>
        public MsgSource dest;
        /// <summary>
        /// 消息发送地址
        /// </summary>
        public MsgSource source;
        /// <summary>
        /// 消息标记
        /// </summary>
        public string uid;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sr"></param>
        public P2P(MsgSource sr)
        {
            // Only the source is set here, so dest and uid stay null until assigned.
            this.source = sr;
        }
    }

    #region 用户消息

    /// <summary>
    /// BaseMessage carries no data, so a receiver has to cast to the generic carrier to read any
    /// values.
    /// </summary>
    public class BaseMessage
    {
        public BaseMessage()
        {
        }
    }

    public class OneValueMessage<T> : BaseMessage
    {
        public T value;

        public OneValueMessage(T f)
            : base()
        {
            value = f;
        }
    }

    public class TwoValueMessage<T1, T2> : BaseMessage
    {
        public T1 value1;
        public T2 value2;

        public TwoValueMessage(T1 v1, T2 v2)
            : base()
        {
            value1 = v1;
            value2 = v2;
        }
    }

    public class ThreeValueMessage<T1, T2, T3> : BaseMessage
    {
        public T1 value1;
        public T2 value2;
        public T3 value3;

        public ThreeValueMessage(T1 v1, T2 v2, T3 v3)
            : base()
        {
            value1 = v1;
            value2 = v2;
            value3 = v3;
        }
    }

    public class FourValueMessage<T1, T2, T3, T4> : BaseMessage
    {
        public T1 value1;
        public T2 value2;
        public T3 value3;
        public T4 value4;

        public FourValueMessage(T1 v1, T2 v2, T3 v3, T4 v4)
            : base()
        {
            value1 = v1;
            value2 = v2;
            value3 = v3;
            value4 = v4;
        }
    }

    public class FiveValueMessage<T1, T2, T3, T4, T5> : BaseMessage
    {
        public T1 value1;
        public T2 value2;
        public T3 value3;
        public T4 value4;
        public T5 value5;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <param name="v4"></param>
        /// <param name="v5"></param>
        public FiveValueMessage(T1 v1, T2 v2, T3 v3, T4 v4, T5 v5)
            : base()
        {
            value1 = v1;
            value2 = v2;
            value3 = v3;
            value4 = v4;
            value5 = v5;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public FiveValueMessage<T1, T2, T3, T4, T5> Clone()
        {
            // The clone is shallow: value-type values are copied, while reference-type values are
            // shared between the original and the copy.
            return new FiveValueMessage<T1, T2, T3, T4, T5>(value1, value2, value3, value4, value5);
        }
    }

    #endregion
}
