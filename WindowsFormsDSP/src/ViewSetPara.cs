/*
 * Holds integer upper and lower bounds for gain, phase and frequency values.
 */
namespace WindowsFormsDSP
{

    public class ViewSetPara
  { public int Gain_Max ;
        public int Gain_Min ;
        public int PhaseMax ;
        public int PhaseMin ;
        public int FrequMax ;
        public int FrequMin ;
    

    }
}
