namespace WindowsFormsDSP
{
	/// <summary>
	/// Amplifier output modes. The Code enum value is the index into Name, Flag and Mixr, so all
	/// four must keep the same order and count.
	/// </summary>
	public class OutMode
	{
		public const string Schme_4xSE___ = "4xSE";
		public const string Schme_2xSE_BT = "2xSE+1xBTL";
		public const string Schme_2xSE___ = "2xSE";
		public const string Schme_2xPTL__ = "2xPTL";
		public const string Schme_2xBTL__ = "2xBTL";
		public const string Schme_1xBTL__ = "1xBTL";
		public const string Schme_1xPBTL_ = "1xPBTL";
		public const string Schme_1xSE___ = "1xSE";

		/// <summary>
		/// The same mode names under the names the limit selection uses (ProductDspBase.SetLimit).
		/// </summary>
		public static class SchmeStr
		{
			public const string Code_4xSE___ = Schme_4xSE___;
			public const string _2xSE_1xBTL_ = Schme_2xSE_BT;
			public const string Code_2xSE__ = Schme_2xSE___;
			public const string Code_2xPTL__ = Schme_2xPTL__;
			public const string Code_2xBTL__ = Schme_2xBTL__;
			public const string Code_1xBTL__ = Schme_1xBTL__;
			public const string Code_1xPBTL_ = Schme_1xPBTL_;
		}

		public enum Code
		{
			Schme_4xSE___,	// 模式 0
			Schme_2xSE_BT,	// 模式 1
			Schme_2xSE___,	// 模式 2
			Schme_2xPTL__,	// 模式 3
			Schme_2xBTL__,	// 模式 4 
			Schme_1xBTL__,	// 模式 5 
			Schme_1xPBTL_,	// 模式 6 单声道并联 桥接负载
			Schme_1xSE___,	// 模式 7 
		}

		// 模式名称对应表
		public static readonly string[] Name =
		{
			"4xSE"      ,       //  模式 0
			"2xSE+1xBTL",       //  模式 1
			"2xSE"      ,       //  模式 2
			"2xPTL"     ,       //  模式 3
			"2xBTL"     ,       //  模式 4 2xBTL 
			"1xBTL"     ,       //  模式 5 1xBTL
			"1xPBTL"    ,       //  模式 6 单声道并联 桥接
			"1xSE"      ,       //  模式 7 1xSE
		};

		// 通道标志对应表
		public static readonly uint[] Flag =
		{
			0xf,		// 0000,1111 模式 0
			0x7,		// 0000,0111 模式 1
			0x3,		// 0000,0011 模式 2
			0x3,		// 0000,0011 模式 3
			0x3,		// 0000,0011 模式 4 2xBTL
			0x1,		// 0000,0001 模式 5 1xBTL
			0x1,		// 0000,0001 模式 6 单声道并联 桥接
			0x1,		// 0000,0001 模式 7 1xSE
		};

		// 混音器输入对应表
		public static readonly uint[] Mixr =
		{
			0x8421, // 模式 0    
			0x4421, // 模式 1    
			0x0021, // 模式 2    
			0x0021, // 模式 3    
			0x2211, // 模式 4    
			0x0011, // 模式 5    
			0x0011, // 模式 6    
			0x0001, // 模式 7    
		};

	}
}
