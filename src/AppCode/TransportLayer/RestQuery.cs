/*
 * Turns JSON text from the server into model objects using Newtonsoft.Json. Each list helper reads
 * an array of the target type and converts it to a List, so a JSON array of n objects gives a list
 * of n items in the same order. Only DesToListEann catches failures; every other helper lets parse
 * errors reach the caller.
 */
namespace EvviRio.AppCode.TransportLayer
{
    using EvviRio.AppCode.Common;
    using EvviRio.Models;
    using EvviRio.Mod;

    using Magazyn.AppCode;
    using Newtonsoft.Json;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class RestQuery
    {
        /// <summary>
        /// Reads a single Rq object rather than an array, so the JSON must have an object at the
        /// top level.
        /// </summary>
        public static Rq DesToRq(string json)
        {
            return JsonConvert.DeserializeObject<Rq>(json);
        }


        internal static List<User> DesToListUser(string json)
        {
            // A JSON null literal gives a null array, and ToList then throws
            // ArgumentNullException; the same holds for every list helper here except
            // DesToListEann.
            return JsonConvert.DeserializeObject<User[]>(json).ToList<User>();
        }

        internal static List<Privilage> DesToMyPrivilage(string json)
        {
            return JsonConvert.DeserializeObject<Privilage[]>(json).ToList<Privilage>();
        }
        

        internal static List<MeritDeviceConfigPar> DesToMeritDeviceConfigPar(string json)
        {            
            return JsonConvert.DeserializeObject<MeritDeviceConfigPar[]>(json).ToList<MeritDeviceConfigPar>();
        }

        internal static List<Stan> DesToListStan(string json)
        {
            return
                JsonConvert.DeserializeObject<Stan[]>(json).ToList<Stan>();
        }

        internal static List<Mat> DesToListMat(string json)
        {
            return 
                JsonConvert.DeserializeObject<Mat[]>(json).ToList<Mat>();
        }

        internal static List<Lok> DesToListLok(string json)
        {

            return
                JsonConvert.DeserializeObject<Lok[]>(json).ToList<Lok>();
        }

        /// <summary>
        /// Any exception, whether from malformed JSON or a null array, is replaced by an empty
        /// list, so callers cannot tell a failure from an empty answer.
        /// </summary>
        internal static List<Eann> DesToListEann(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<Eann[]>(json).ToList<Eann>();
            }
            catch (Exception)
            {
                return new List<Eann>();
            }

        }

        internal static List<Eanp> DesToListEanp(string json)
        {
            return
                   JsonConvert.DeserializeObject<Eanp[]>(json).ToList<Eanp>();
        }

        internal static List<Kodk> DesToListKodk(string json)
        {
            return
                   JsonConvert.DeserializeObject<Kodk[]>(json).ToList<Kodk>();
        }


        internal static List<Oper> DesToListOper(string json)
        {
            return JsonConvert.DeserializeObject<Oper[]>(json).ToList<Oper>();
        }


        /// <summary>
        /// Expects an array even though it returns one item: [a, b] gives a and [] gives null, so
        /// callers must check for null.
        /// </summary>
        internal static Ret DesToRet(string json)
        {
            var ret = JsonConvert.DeserializeObject<Ret[]>(json).ToList<Ret>();
            return ret.Any() ? ret.First() : null;
        }

        internal static List<Zam> DesToListZam(string json)
        {
            return JsonConvert.DeserializeObject<Zam[]>(json).ToList<Zam>();
        }

        internal static List<Kh> DesToListKh(string json)
        {
            return
                JsonConvert.DeserializeObject<Kh[]>(json).ToList<Kh>();
        }

        internal static List<Paln> DesToListPaln(string json)
        {
            return
               JsonConvert.DeserializeObject<Paln[]>(json).ToList<Paln>();
        }
        internal static List<Palp> DesToListPalp(string json)
        {
            return
               JsonConvert.DeserializeObject<Palp[]>(json).ToList<Palp>();
        }
        internal static List<FldLabelDef> DesToFldLabelDef(string json)
        {
            return JsonConvert.DeserializeObject<FldLabelDef[]>(json).ToList<FldLabelDef>();
        }

        internal static List<GS1Par> DesToGS1Par(string json)
        {
            return
                JsonConvert.DeserializeObject<GS1Par[]>(json).ToList<GS1Par>();
        }

        internal static List<Magazyn.AppCode.GS1> DesToListGS1(string json)
        {
            return JsonConvert.DeserializeObject<Magazyn.AppCode.GS1[]>(json).ToList<Magazyn.AppCode.GS1>();
        }
    }
}
