/*
 * Holds saved score data as a serializable struct: five groups of name, high-score, date and
 * remarks arrays, plus a level array. Every field is an array reference, so each starts null, and
 * copies of the struct share the same arrays.
 */
using System.Xml.Serialization;
using System;

namespace Seltano
{
    [Serializable]
    public struct GameData
    {
        public String[] Name;
        public int[] HiScore;
        public String[] Date;
        public String[] Remarks;

        public String[] Name2;
        public int[] HiScore2;
        public String[] Date2;
        public String[] Remarks2;

        public String[] Name3;
        public int[] HiScore3;
        public String[] Date3;
        public String[] Remarks3;

        public String[] Name4;
        public int[] HiScore4;
        public String[] Date4;
        public String[] Remarks4;

        public String[] Name5;
        public int[] HiScore5;
        public String[] Date5;
        public String[] Remarks5;

        public int[] Level;
    }
}
