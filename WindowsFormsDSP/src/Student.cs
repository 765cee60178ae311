/*
 * Three row types, each holding a header string plus one, two or four value strings, for a grid
 * that builds its columns from public properties. Each constructor only copies its arguments into
 * the properties in the order given.
 */
namespace WindowsFormsDSP
{
    /// <summary>
    /// FormInfo 表格的一行：标题 + 1 个值。表格按属性自动生成列，属性顺序即列顺序。
    /// </summary>
    public class Student1
    {
        public string Head { get; set; }
        public string Text { get; set; }

        public Student1(string head, string text)
        {
            Head = head;
            Text = text;
        }
    }

    /// <summary>
    /// 标题 + 2 个通道的值
    /// </summary>
    public class Student2
    {
        public string Head { get; set; }
        /// <summary>
        /// Text1 and Text2 become the first and second value columns, following the property order.
        /// </summary>
        public string Text1 { get; set; }
        public string Text2 { get; set; }

        public Student2(string head, string text1, string text2)
        {
            Head = head;
            Text1 = text1;
            Text2 = text2;
        }
    }

    /// <summary>
    /// 标题 + 4 个通道的值
    /// </summary>
    public class Student4
    {
        public string Head { get; set; }
        /// <summary>
        /// Text1 to Text4 give the four value columns in this order, so reordering these properties
        /// reorders the grid.
        /// </summary>
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }

        public Student4(string head, string text1, string text2, string text3, string text4)
        {
            Head = head;
            Text1 = text1;
            Text2 = text2;
            Text3 = text3;
            Text4 = text4;
        }
    }
}
