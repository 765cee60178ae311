namespace WindowsFormsDSP
{
	using System;

	/// <summary>
	/// Output mode sent to the device as a 2-byte unsigned value, using BitConverter byte order.
	/// </summary>
	public class DspOutMode
	{
		public const int Length = 2;
		public OutMode.Code Code;
		public string Name { get { return OutMode.Name[(int)Code]; } }

		public void ArryToData(byte[] data, int index)
		{
			Code = (OutMode.Code)BitConverter.ToUInt16(data, index);
			// Unknown codes from the device fall back to mode 0, so later lookups into Name cannot
			// go out of range.
			if (!Enum.IsDefined(typeof(OutMode.Code), Code))
			{
				Code = OutMode.Code.Schme_4xSE___;
			}
		}
		/// <summary>
		/// This overload reads the code from the start of the array, with the same fallback for
		/// values outside the enum.
		/// </summary>
		public void ArryToData(byte[] data)
		{
			ArryToData(data, 0);
		}

		public byte[] GetBytes()
		{
			return BitConverter.GetBytes((UInt16)Code);
		}

		public override string ToString()
		{
			return "OutMode:" + OutMode.Name[(int)Code];
		}
	}
}
