/*
 * Holds the program's shared colour palette as public static fields: single Color values for
 * forms, panels, pages, lines and buttons, and DspxColor sets that each bundle three three-colour
 * arrays with one extra colour. Every field is set by the static initialiser in declaration order
 * the first time UserColor is touched, so a field that reads another must be declared after it.
 * The fields are not readonly, so any code may assign them at run time. Such an assignment is not
 * seen by values copied earlier, such as BtnDefault or the entries of DspxColors. The class has no
 * methods and holds no other state.
 */
using System.Drawing;
using System.Collections.Generic;

namespace SyveTro
{
    public class UserColor
    {
        /// <summary>
        /// The eight UserDefine colours step from a grey-blue to a dark blue, each darker than the
        /// one before.
        /// </summary>
        public static Color UserDefine0 = Color.FromArgb(113, 134, 144);
        /// <summary>
        /// From UserDefine1 to UserDefine4 each step takes 21 from red, 13 from green and 5 from
        /// blue, for example 92 to 71, 161 to 148 and 184 to 179. From UserDefine4 onward the steps
        /// grow to 5 to 7 in red, 22 to 24 in green and 31 to 32 in blue.
        /// </summary>
        public static Color UserDefine1 = Color.FromArgb(92, 161, 184);
        public static Color UserDefine2 = Color.FromArgb( 71, 148, 179);
        public static Color UserDefine3 = Color.FromArgb( 50, 135, 174);
        public static Color UserDefine4 = Color.FromArgb( 29, 122, 169);
        public static Color UserDefine5 = Color.FromArgb( 24, 100, 138);
        public static Color UserDefine6 = Color.FromArgb( 17,  76, 106);
        public static Color UserDefine7 = Color.FromArgb( 10,  53,  74);

        /// <summary>
        /// 0x31 is 49, so this is the same grey as DspxPanlBack, BtnFilter and most first array
        /// entries below. Each is its own field, so one can be changed without the others.
        /// </summary>
        public static Color DspxFormBack = Color.FromArgb(0x31, 0x31, 0x31);

        /// <summary>
        /// The dark line grey 0x1c (28) matches DspxPageBack, while the light line grey 0x36 (54)
        /// sits just above the 49 panel grey.
        /// </summary>
        public static Color DspxLineDarkGray = Color.FromArgb(0x1c, 0x1c, 0x1c);
        public static Color DspxLineLightGray = Color.FromArgb(0x36, 0x36, 0x36);

        /// <summary>
        /// In-range is a green with 0x87 (135) in its green channel, and out-of-range is a red with
        /// 0xd4 (212) in its red channel. The out-of-range value is repeated in BtnLock and
        /// BtnEnable.
        /// </summary>
        public static Color DspxLockInRange = Color.FromArgb(0x2d, 0x87, 0x2d);
        public static Color DspxLockOutRange = Color.FromArgb(0xd4, 0x2d, 0x2d);

        public static Color DspxPanlBack = Color.FromArgb(0x31, 0x31, 0x31);
        /// <summary>
        /// Panel and page foregrounds are both 0xbb (187), a light grey drawn over backgrounds of
        /// 49 and 28.
        /// </summary>
        public static Color DspxPanlFore = Color.FromArgb(0xbb, 0xbb, 0xbb);

        public static Color DspxPageBack = Color.FromArgb(0x1c, 0x1c, 0x1c);
        public static Color DspxPageFore = Color.FromArgb(0xbb, 0xbb, 0xbb);

        /// <summary>
        /// Static fields are set in textual order, so DspxPageBack must stay declared above this
        /// line or BtnDefault would get an empty Color.
        /// </summary>
        public static Color BtnDefault = DspxPageBack;
        /// <summary>
        /// BtnPress and BtnChecked share 113, 177, 206, which is also the middle entry of the first
        /// PannelPress array.
        /// </summary>
        public static Color BtnPress = Color.FromArgb(0x71, 0xb1, 0xce);
        public static Color BtnLock = Color.FromArgb(0xd4, 0x2d, 0x2d);
        public static Color BtnEnable = Color.FromArgb(0xd4, 0x2d, 0x2d);
        public static Color BtnChecked = Color.FromArgb(0x71, 0xb1, 0xce);

        /// <summary>
        /// BtnHighlight and BtnText are both a 212 grey, while BtnUnHighlight is the dimmer 171.
        /// </summary>
        public static Color BtnHighlight = Color.FromArgb(0xd4, 0xd4, 0xd4);
        public static Color BtnUnHighlight = Color.FromArgb(0xab, 0xab, 0xab);
        public static Color BtnText = Color.FromArgb(0xd4, 0xd4, 0xd4);

        /// <summary>
        /// This is full white, brighter than the 212 grey of BtnText.
        /// </summary>
        public static Color BtnTextDefault = Color.FromArgb(0xff, 0xff, 0xff);

        /// <summary>
        /// This equals DspxFormBack and DspxPanlBack, a 49 grey.
        /// </summary>
        public static Color BtnFilter = Color.FromArgb(0x31, 0x31, 0x31);

        /// <summary>
        /// Each DspxColor takes three three-colour arrays and a single colour. Most sets here are
        /// identical, so a palette can be changed per purpose without touching the others.
        /// </summary>
        public static DspxColor DspxPreset = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        /// <summary>
        /// Each set is built from its own new arrays, so changing an entry in one set's array
        /// leaves every other set unchanged. In the shared grey scheme 0x31 is 49 and 0x59 is 89,
        /// so the first array runs dark, light, dark, the second dark, light, light, and the third
        /// dark, dark, light.
        /// </summary>
        public static DspxColor DspxFilter = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        /// <summary>
        /// DspxLocNorm and DspxLocFine hold the same colours but are separate objects, so either
        /// can be reassigned on its own.
        /// </summary>
        public static DspxColor DspxLocNorm = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        public static DspxColor DspxLocFine = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        public static DspxColor DspxArray2 = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );

        /// <summary>
        /// This set uses a blue-grey tint and its own final colour instead of the shared 105 grey.
        /// </summary>
        public static DspxColor DspxLpstState = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x2d, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x2d, 0x31, 0x31), Color.FromArgb(0x35, 0x3c, 0x3c) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x35, 0x3c, 0x3c) },
            Color.FromArgb(54,58,58)
        );

        /// <summary>
        /// DspxSys3, DspxSys4 and DspxSys5 repeat the shared grey scheme, and their final 105 grey
        /// is lighter than the 89 grey in their arrays.
        /// </summary>
        public static DspxColor DspxSys3 = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        public static DspxColor DspxSys4 = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        public static DspxColor DspxSys5 = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        
        /// <summary>
        /// DspxMenu keeps the values of DspxPreset, and editing its arrays here alters the menu set
        /// alone.
        /// </summary>
        public static DspxColor DspxMenu = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );

        /// <summary>
        /// Unlike DspxLpstState above, the Pdft and Time sets keep the plain 49 and 89 greys and
        /// the 105 final colour.
        /// </summary>
        public static DspxColor DspxLpstPdft = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );
        public static DspxColor DspxLpstTime = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );

        /// <summary>
        /// The DspxChanEn set is another separate copy of the shared grey scheme.
        /// </summary>
        public static DspxColor DspxChanEn = new DspxColor
        (
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x31, 0x31, 0x31) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59), Color.FromArgb(0x59, 0x59, 0x59) },
            new Color[] { Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x31, 0x31, 0x31), Color.FromArgb(0x59, 0x59, 0x59) },
            Color.FromArgb(105, 105, 105)
        );

        /// <summary>
        /// 0x28 is 40, a grey that falls between the 28 of DspxPageBack and the 49 of the panel
        /// background.
        /// </summary>
        public static Color DspxLpstLine = Color.FromArgb(0x28, 0x28, 0x28);

        /// <summary>
        /// Butt_Enable is a pale cyan of 169, 234, 234. Gray_Light, at 221, is read below by
        /// PannelEnter. DarkLine, at 47, is close to the 49 panel grey but not equal to it.
        /// </summary>
        public static Color Butt_Enable = Color.FromArgb(0xa9, 0xea, 0xea);
        public static Color Gray_Light = Color.FromArgb(0xdd, 0xdd, 0xdd);
        public static Color DarkLine = Color.FromArgb(47, 47, 47);
        /// <summary>
        /// The four Pannel sets are listed by state: none, mouse over, pressed, and held.
        /// </summary>
        public static DspxColor PannelNone = new DspxColor
        (
            new Color[] { Color.FromArgb(66, 66, 66), Color.FromArgb(89, 89, 89), Color.FromArgb(49, 49, 49) },
            new Color[] { Color.FromArgb(49, 49, 49), Color.FromArgb(74, 74, 74), Color.FromArgb(82, 82, 82) },
            new Color[] { Color.FromArgb(49, 49, 49), Color.FromArgb(49, 49, 49), Color.FromArgb(66, 66, 66) },
            Color.FromArgb(105, 105, 105)
        );
        /// <summary>
        /// This set matches PannelNone except for its last colour. It reads Gray_Light, which works
        /// only because Gray_Light is declared above.
        /// </summary>
        public static DspxColor PannelEnter = new DspxColor
        (
            new Color[] { Color.FromArgb(66, 66, 66), Color.FromArgb(89, 89, 89), Color.FromArgb(49, 49, 49) },
            new Color[] { Color.FromArgb(49, 49, 49), Color.FromArgb(74, 74, 74), Color.FromArgb(82, 82, 82) },
            new Color[] { Color.FromArgb(49, 49, 49), Color.FromArgb(49, 49, 49), Color.FromArgb(66, 66, 66) },
            UserColor.Gray_Light
        );
        /// <summary>
        /// The pressed-down set starts from 113, 134, 144, the same as UserDefine0. Across its
        /// arrays the blue channel climbs as high as 178, and the set ends with a deeper blue of
        /// 62, 125, 150.
        /// </summary>
        public static DspxColor PannelDown = new DspxColor
        (
            new Color[] { Color.FromArgb(113, 134, 144), Color.FromArgb(106, 139, 152), Color.FromArgb(93, 139, 162) },
            new Color[] { Color.FromArgb(99, 141, 167), Color.FromArgb(85, 142, 167), Color.FromArgb(71, 144, 166) },
            new Color[] { Color.FromArgb(86, 144, 172), Color.FromArgb(78, 143, 178), Color.FromArgb(64, 145, 170) },
            Color.FromArgb(62, 125, 150)
        );
        /// <summary>
        /// Only the first array holds real colours. The other entries are empty Color values.
        /// </summary>
        public static DspxColor PannelPress = new DspxColor
        (
            new Color[] { Color.FromArgb(113, 134, 144), Color.FromArgb(113, 177, 206), Color.FromArgb(93, 178, 212) },
            new Color[] { new Color(), new Color(), new Color() },
            new Color[] { new Color(), new Color(), new Color() },
            new Color() 
        );

        /// <summary>
        /// This list must stay below the four Pannel fields it reads. Otherwise it would capture
        /// nulls at type initialisation. Its order is none, enter, down, press, and readers that
        /// index it by position depend on that order.
        /// </summary>
        public static List<DspxColor> DspxColors = new List<DspxColor> {
            PannelNone, PannelEnter, PannelDown, PannelPress
        };
    }
}
