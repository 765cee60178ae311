/*
 * Packs a signal choice and a signed noise level into a 16-byte array and reads them back, marking
 * the object active after a read.
 */
namespace WindowsFormsDSP
{
    public class AdditionalParameters
    {
        public bool active = false;
        public SignalSelect signal;
        public sbyte noise = -80;

        public byte[] array = new byte[16];
        public void UpDataToArry()
        {
            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = 0;
            }
            array[0] = (byte)signal;
            // Noise goes in as its two's-complement byte, so -80 is stored as 176 and read back as
            // -80.
            array[1] = (byte)noise;
        }

        public string ArryToData()
        {
            signal = (SignalSelect)array[0];
            noise = (sbyte)array[1];

            active = true;
            return null;
        }

        public override string ToString()
        {
            return string.Format("AdditionalParameters：{0}, Noise={1}", signal, noise);
        }
    }


}
