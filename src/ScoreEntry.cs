/*
 * Holds one high-score record; the public parameterless constructor is what XmlSerializer needs in
 * order to create it.
 */
using System;
using System.Xml.Serialization;

namespace Chronoblast
{
    public class ScoreEntry
    {
        public string mGamerTag;
        public Int64 mnRealScore;      //signed 64-bit primitive type
        public Int32 mDifficulty;
        public Int32 mPilot;
        public Int32 mSuperStyle;
        public string mGameVersion;     //v=1, v=2
        public ScoreEntry()
        {
        }
    }
}
