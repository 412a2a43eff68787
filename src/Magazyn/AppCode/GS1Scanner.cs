/*
 * Decodes GS1-128 scan data into application identifiers and their values, using a table of
 * identifiers built once from the device configuration. The static constructor reads each
 * configured entry, derives identifier and data lengths from its FORMAT text, stores the entry in
 * aiiDict by code, and records the shortest and longest code length. Parse walks the scanned text:
 * GetApplicationI matches the next identifier by trying each length in that range, first literally
 * and then with a trailing 'n' placeholder, and GetCode reads the value and moves the shared index
 * past it. The result can become a GS1 list through GetList or a '^'-delimited text through
 * GetFakeGS1, and GetHash hashes a GS1 list. The separator, start code and checksum flag are
 * static and shared by all callers, and Parse may replace the separator for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRio.AppCode.Common;

namespace Magazyn.AppCode
{
    public static class GS1Scanner
    {
        /// <summary>
        /// Joins every pair as "$AI$Value" in list order and returns the decimal text of that
        /// string's hash code, so equal lists in the same order give equal results; null or empty
        /// input gives an empty string, not a hash.
        /// </summary>
        public static string GetHash(this List<GS1> x)
        {
            if (x == null || !x.Any()) return string.Empty;
            String p = string.Empty;
            foreach (GS1 item in x)
            {
                p = p + String.Format("${0}${1}", item.AI, item.Value);
            }
            return p.GetHashCode().ToString();
        }
        /// <summary>
        /// Rodzaj typu kodu
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// Numeryczny
            /// </summary>
            Numeric = 0,
            /// <summary>
            /// Alfanumeryczny
            /// </summary>
            Alphanumeric = 1
        };
        /// <summary>
        /// Identyfikator
        /// </summary>
        public class ApplicationIdentifier
        {
            string AI_;

            /// <summary>
            /// Key under which the entry sits in aiiDict; GetApplicationI matches it either
            /// literally or with the last scanned character replaced by 'n'.
            /// </summary>
            public string AI
            {
                get { return AI_; }
                set { AI_ = value; }
            }

            string description_;

            public string Description
            {
                get { return description_; }
                set { description_ = value; }
            }

            string descriptionPL_;

            public string DescriptionPL
            {
                get { return descriptionPL_; }
                set { descriptionPL_ = value; }
            }

            int LengthOfAi_;

            public int LengthOfAI
            {
                get { return LengthOfAi_; }
                set { LengthOfAi_ = value; }
            }

            DataType DataDescription_;

            public DataType DataDescription
            {
                get { return DataDescription_; }
                set { DataDescription_ = value; }
            }

            int LengthOfData_;

            public int LengthOfData
            {
                get { return LengthOfData_; }
                set { LengthOfData_ = value; }
            }
            bool FNC1_;

            public bool FNC1
            {
                get { return FNC1_; }
                set { FNC1_ = value; }
            }
            String Value_;

            /// <summary>
            /// Set by Parse to the identifier digits actually scanned, not to the field value,
            /// which is kept in the returned dictionary.
            /// </summary>
            public String Value
            {
                get { return Value_; }
                set { Value_ = value; }
            }

            bool Enabled_; 

            public bool  Enabled
            {
                get { return Enabled_; }
                set { Enabled_ = value; }
            }
            string idAdd_;

            public string IdAdd
            {
                get { return idAdd_; }
                set { idAdd_ = value; }
            }

            /// <summary>
            /// Every entry starts disabled; SetEnable turns on those whose code is still in the
            /// configuration.
            /// </summary>
            public ApplicationIdentifier(string AI, string Description, string DescriptionPL, int LengthOfAI, DataType DataDescription, int LengthOfData, bool FNC1, string _IdAdd)
            {
                this.AI = AI;
                this.Description = Description;
                this.DescriptionPL = DescriptionPL;
                this.LengthOfAI = LengthOfAI;
                this.DataDescription = DataDescription;
                this.LengthOfData = LengthOfData;
                this.FNC1 = FNC1;
                this.Enabled = false;
                this.IdAdd = _IdAdd;
          
            }
            public override string ToString()
            {
                return string.Format("{0} [{1}]", AI, Description);
            }
        }
        static Dictionary<string, ApplicationIdentifier> aiiDict = new Dictionary<string, ApplicationIdentifier>();

        static string[] aiis;
        /// <summary>
        /// Bounds of the code lengths GetApplicationI tries; the static constructor replaces them
        /// with the table's real minimum and maximum, and they stay 1 and 4 when the configuration
        /// is empty.
        /// </summary>
        static int minLengthOfAI = 1;
        static int maxLengthOfAI = 4;
        /// <summary>
        /// Ends variable-length fields; Parse can overwrite it with a control character from the
        /// scanner's character table, and the new value stays for later calls.
        /// </summary>
        static char groutSeperator = (char)29; //<GS>
        static string ean128StartCode = "]C1";

        static bool hasCheckSum = false;

        public static bool HasCheckSum
        {
            get { return hasCheckSum; }
            set { hasCheckSum = value; }
        }

        public static char GroutSeperator
        {
            get { return groutSeperator; }
            set { groutSeperator = value; }
        }

        public static string EAN128StartCode
        {
            get { return ean128StartCode; }
            set { ean128StartCode = value; }
        }

        /// <summary>
        /// Returns an empty string for an empty dictionary and also whenever building the text
        /// throws, e.g. for a null dictionary; otherwise GetFakeCode's text with the prefix and
        /// separator set in the static constructor.
        /// </summary>
        public static string GetFakeGS1(this Dictionary<ApplicationIdentifier, string> x)
        {
            String p = string.Empty;
            try
            {
                if (x.Count != 0)
                {
                    p = GetFakeCode(x, fake_prefix, fake_separator);
               } 
            }
            catch { }
            return p;

         }

         static List<String> Enabled = new List<string>();
        static String fake_prefix;
        static String fake_separator;
        /// <summary>
        /// Runs once, after the field initializers, so aiiDict already exists. The early return on
        /// an empty configuration keeps Min and Max from running on an empty table, which would
        /// throw. A FORMAT that DecodeLngt cannot parse throws here, surfacing as a
        /// TypeInitializationException on every later use of the class.
        /// </summary>
        static GS1Scanner()
        {
            fake_prefix = "GS1";
            fake_separator = "^";


            var gs1Par = EvviRio.MainForm.myConfig.MySession.MyMeritDeviceConfig.GS1Par;
            if (!gs1Par.Any()) return; 
            foreach (var i in gs1Par)
            {
                DecodeGS1 decodeLngt = DecodeLngt(i);

                // A repeated KOD replaces the earlier entry, because Add assigns by key; FNC1 is
                // on only for the exact text "T".
                Add(i.KOD,
                              i.OENG,
                              i.OPIS,
                              decodeLngt.LengthOfAi,
                              decodeLngt.DataType,
                              decodeLngt.LengthOfData,
                    i.FNC1 == "T",
                    i.IDADD );
           }
            aiis = aiiDict.Keys.ToArray();
            minLengthOfAI = aiiDict.Values.Min(el => el.LengthOfAI);
            maxLengthOfAI = aiiDict.Values.Max(el => el.LengthOfAI);
            SetEnable();

        }

        /// <summary>
        /// Splits FORMAT on '+': the first part, without 'N', is the identifier length, and each
        /// later part, stripped of 'N', 'X' and '.', adds to the data length. "N3+X..20" gives 3,
        /// 20 and Alphanumeric, since any 'X' makes the type alphanumeric; "N2+N18" gives 2, 18,
        /// Numeric.
        /// </summary>
        private static DecodeGS1 DecodeLngt(GS1Par i)
        {
            DecodeGS1 ret = new DecodeGS1();
            var parts = i.FORMAT.Split('+');
            ret.LengthOfAi =  Int32.Parse(parts[0].Replace("N", ""));
            ret.LengthOfData = 0;
            ret.DataType = i.FORMAT.Contains("X") ? GS1Scanner.DataType.Alphanumeric : GS1Scanner.DataType.Numeric;
            for (int ind = 1; ind < parts.Length; ind++)
            {
                ret.LengthOfData += Int32.Parse(parts[ind].Replace("N", "").Replace("X", "").Replace(".", ""));
            }
            return ret;
        }

        /// <summary>
        /// Enables each entry whose code appears as KOD in the configuration and drops the rest;
        /// the codes to drop are gathered first and removed after the loop, so the key enumeration
        /// is not disturbed.
        /// </summary>
        private static void SetEnable()
        {
            var gs1Par = EvviRio.MainForm.myConfig.MySession.MyMeritDeviceConfig.GS1Par;
            List<String> toRemove = new List<string>();
            foreach (var _item in aiiDict.Keys)
            {
                if (gs1Par.Where(x => x.KOD == _item).Any ())
                {
                    aiiDict[_item].Enabled = true;
                }
                else
                {
                    toRemove.Add(_item);
                }
            }
            foreach (var item in toRemove)
            {
                aiiDict.Remove(item);
            }
        }

        /// <summary>
        /// The length bounds are not recalculated here, and a re-added code starts disabled again.
        /// </summary>
        public static void Add(string AI, string Description, string DescriptionPL, int LengthOfAI, DataType DataDescription, int LengthOfData, bool FNC1, string IdAdd)
        {
            aiiDict[AI] = new ApplicationIdentifier(AI, Description, DescriptionPL, LengthOfAI, DataDescription, LengthOfData, FNC1, IdAdd);
        }

        /// <summary>
        /// Keys are the shared aiiDict instances compared by reference, so an entry matched twice
        /// in one scan keeps only its last value. On an unknown identifier it throws or returns the
        /// pairs read so far, depending on throwException.
        /// </summary>
        public static Dictionary<ApplicationIdentifier, string> Parse(string data, bool throwException, List<Int32> charTab)
        {
            int fnc_tabpos = FindFncByCT(charTab);
            groutSeperator = fnc_tabpos != -1 ? (char)fnc_tabpos : groutSeperator;

            if (data.StartsWith(EAN128StartCode))
                data = data.Substring(EAN128StartCode.Length);

            // With the flag set, data needs at least two characters or Substring throws.
            if (HasCheckSum)
                data = data.Substring(0, data.Length - 2);

            Dictionary<ApplicationIdentifier, string> ret = new Dictionary<ApplicationIdentifier, string>();
            int index = 0;


            while (index < data.Length)
            {

                // Each match advances index by the key length, so the loop ends as long as every
                // LengthOfAI is at least 1.
                ApplicationIdentifier ai = GetApplicationI(data, ref index, false);
                if (ai == null)
                {
                    if (throwException)
                        throw new InvalidOperationException("Nie odnaleziono identyfikatora zastosowania");
                    return ret;
                }

                string aiKod = string.Empty;
                string aiData = GetCode(data, ai, ref index, out aiKod);
                // Written on the shared table entry, so it holds the digits from the latest parse
                // that matched it.
                ai.Value = aiKod;
                ret[ai] = aiData;
            }
            return ret;
        }

        /// <summary>
        /// Returns the first code in charTab that is a control character, e.g. 29 for the default
        /// separator, or -1 when there is none.
        /// </summary>
        private static int FindFncByCT(List<int> charTab)
        {
            int ret = -1;
            foreach (var item in charTab)
            {
                if (Char.IsControl((char)item))
                {
                    ret = item;
                    break;
                }
            }
            return ret ;
        }
        /// <summary>
        /// Tries lengths from minLengthOfAI upward, so a shorter code wins over a longer one with
        /// the same start. With bounds 2..4 and "3103..." it tries "31", "310", "3103", then "3n",
        /// "31n", "310n". A hit moves currentIndex past the matched characters; a miss leaves it
        /// and returns null.
        /// </summary>
        private static ApplicationIdentifier GetApplicationI(string EAN, ref int currentIndex, bool usePlaceHolder)
        {
            ApplicationIdentifier ai = null;
            try
            {
                for (int i = minLengthOfAI; i <= maxLengthOfAI; i++)
                {
                    // Once i exceeds what is left, Substring throws and the catch returns null
                    // without the placeholder pass: with 3 characters left and bounds 2..4, misses
                    // at lengths 2 and 3 end in null.
                    string key = EAN.Substring(currentIndex, i);
                    if (usePlaceHolder)
                        key = key.Remove(key.Length - 1, 1) + "n";

                    if (aiiDict.TryGetValue(key, out ai))
                    {
                        currentIndex += i;
                        return ai;
                    }
                }

                if (!usePlaceHolder)
                    ai = GetApplicationI(EAN, ref currentIndex, true);

            }
            catch { }

            return ai;
        }

        /// <summary>
        /// Zwraca wartość zaczytaną z kodu
        /// </summary>
        /// <param name="dataEANCode">Wejście. Zaczytany kod</param>
        /// <param name="ai">Identyfikator</param>
        /// <param name="index">Index znaku początkowego</param>
        /// <param name="aiKod">Kod AI</param>
        private static string GetCode(string dataEANCode, ApplicationIdentifier ai, ref int index, out string aiKod)
        {
            // Fixed-length fields take LengthOfData characters, or whatever is left if fewer, and
            // no separator after them is skipped.
            int lengthOfCode = Math.Min(ai.LengthOfData, dataEANCode.Length - index);
            String ret = dataEANCode.Substring(index, lengthOfCode);
            // aiKod is the LengthOfAI characters just before index, which GetApplicationI has
            // already moved past the identifier. This holds only while the matched key is exactly
            // LengthOfAI long. For a "310n" entry and scanned "3103", aiKod is "3103".
            aiKod = dataEANCode.Substring(index-ai.LengthOfAI , ai.LengthOfAI );
            
            // Variable-length fields end at the group separator or at the end of the code, and
            // hold at most LengthOfData characters. The separator is not part of the value, but
            // index skips it as well. LengthOfData 20 and remaining "AB<GS>..." give "AB" and
            // index moved by 3.
            if (ai.FNC1)
            {
                int pos = ret.IndexOf(GroutSeperator);
                if (pos >= 0) ret = ret.Substring(0, pos);
                lengthOfCode = ret.Length;
                if (index + lengthOfCode < dataEANCode.Length && dataEANCode[index + lengthOfCode] == GroutSeperator) lengthOfCode++;
            }

            index += lengthOfCode;
            return ret;
        }
        /// <summary>
        /// Fake
        /// </summary>
        public static String GetFakeCode(this Dictionary<ApplicationIdentifier, string>  xx, String prefix, String separator)
        {
            // Gives separator and prefix, then separator, AI, separator, value per pair, then a
            // closing separator: "GS1", "^" and one pair "10" with "ABC" give "^GS1^10^ABC^". It
            // writes the configured code AI, not the scanned digits.
            String ret = string.Format("{0}{1}", separator, prefix);
            foreach (ApplicationIdentifier item in xx.Keys)
            {
                ret += string.Format("{0}{1}{0}{2}", separator, item.AI, xx[item]);
            }
            return string.Format("{0}{1}", ret, separator);
        }

        /// <summary>
        /// AI in each item comes from the scanned digits in Value and Obj from DescriptionPL.
        /// </summary>
        internal static List<GS1> GetList(Dictionary<ApplicationIdentifier, string> gs1)
        {
            var ret = new List<GS1>();
            foreach (ApplicationIdentifier key in gs1.Keys)
            {
                // Fixed-length values are kept only when LengthOfData long (a truncated last field
                // is left out); variable-length (FNC1) values up to LengthOfData.
                if (key.FNC1 ? gs1[key].Length <= key.LengthOfData : key.LengthOfData == gs1[key].Length)
                {
                    ret.Add(new GS1() { AI = key.Value, Value = gs1[key], Obj = key.DescriptionPL, IdAdd =  key.IdAdd });
                } 
            }
            return ret;
        }
    }
}
