/*
 * Plain data holder: a public enable flag and two integer fields, with no behaviour.
 */
using System;

namespace WindowsFormsDSP
{
    public class SchmeFuncUnit
    {
        public Boolean enable;
        public int col;
        public int x;



    }
}
