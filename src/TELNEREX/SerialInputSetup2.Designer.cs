using System;
using System.Windows.Forms;

namespace TELNEREX
{
    public struct sParam
    {
        public int i_yLine, i_xStart, i_xEnd;
        public string s_Value;
    }

    partial class SerialInputSetup2
    {
        // holder the +/- buttons carry in their Tag
        public class GroupBoxContainer
        {
            public GroupBox gb;
            public string gb_baseTitle;
            public int heightMinimised;
            public int heightNormal;
        }
    }
}
