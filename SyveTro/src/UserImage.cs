/*
 * Exposes the project's resource images through static getters with fixed-width names; each getter
 * reads the matching Resources property on every access and keeps no copy of its own.
 */
using System.Drawing;
using SyveTro.Properties;

namespace SyveTro
{
    public class UserImage
    {
        public static Image LA_Amp_____ { get { return Resources.LA_Amp; } }
        public static Image LA_Group___ { get { return Resources.LA_Group; } }
        public static Image LA_Loc_____ { get { return Resources.LA_Loc; } }
        public static Image LA_Delete__ { get { return Resources.LA_Delete; } }
        public static Image LA_Copy____ { get { return Resources.LA_Copy; } }
        public static Image LA_Paste___ { get { return Resources.LA_Paste; } }
        public static Image LA_Select__ { get { return Resources.LA_Select; } }
        public static Image LA_Info____ { get { return Resources.LA_Info; } }
        public static Image LA_SpeakerA { get { return Resources.LA_SpeakerA; } }
        public static Image LA_SpeakerB { get { return Resources.LA_SpeakerB; } }
    }
}
