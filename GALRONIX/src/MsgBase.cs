/*
 * Generic containers that carry one, two, three or five typed values as one object that can be
 * passed wherever a BaseMessage is expected. Each constructor fills the public fields in argument
 * order, and the fields stay writable afterwards.
 */
namespace GALRONIX
{
    public class BaseMessage
    {
        public BaseMessage() { }
    }

    public class OneValueMessage<T> : BaseMessage
    {
        public T value;

        public OneValueMessage(T f)
        {
            this.value = f;
        }
    }

    public class TwoValueMessage<T1, T2> : BaseMessage
    {
        public T1 value1;
        public T2 value2;

        public TwoValueMessage(T1 v1, T2 v2)
        {
            this.value1 = v1;
            this.value2 = v2;
        }
    }

    public class ThreeValueMessage<T1, T2, T3> : BaseMessage
    {
        public T1 value1;
        public T2 value2;
        public T3 value3;

        public ThreeValueMessage(T1 v1, T2 v2, T3 v3)
        {
            this.value1 = v1;
            this.value2 = v2;
            this.value3 = v3;
        }
    }

    public class FiveValueMessage<T1, T2, T3, T4, T5> : BaseMessage
    {
        public T1 value1;
        public T2 value2;
        public T3 value3;
        public T4 value4;
        public T5 value5;

        public FiveValueMessage(T1 v1, T2 v2, T3 v3, T4 v4, T5 v5)
        {
            this.value1 = v1;
            this.value2 = v2;
            this.value3 = v3;
            this.value4 = v4;
            this.value5 = v5;
        }

        /// <summary>
        /// Builds a new container holding the same five values; reference-type values are shared
        /// between the copies, not duplicated. This is the only container here with a copy method.
        /// </summary>
        public FiveValueMessage<T1, T2, T3, T4, T5> Clone()
        {
            return new FiveValueMessage<T1, T2, T3, T4, T5>(value1, value2, value3, value4, value5);
        }
    }
}
