using System;
using System.Collections.Generic;

namespace WindowsFormsDSP
{
	/// <summary>
	/// The output group of the Machine Online window. As a GroupPre it owns the devices in link
	/// and pushes its edited prePara to each linked channel of each of them; outPara keeps the
	/// output parameters of the first joined channel, against which later channels are matched.
	/// </summary>
	public class GroupPre_and_Out : GroupPre
	{
		public OutPutPara outPara;          //输出调节参数区
	}
}
