using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// A page of the preset tools' tab control (FormPresetDspp, FormPresetDspx); the designer code
    /// sets its colours, padding and text itself.
    /// </summary>
    public class TabPageChEQ : TabPage
    {
    }
}
