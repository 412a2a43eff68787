/*
 * Holds one field definition row. DetailDef.GetDef fills typDokumentu from the TYP text after
 * deserializing, and DetailDef then selects rows by TABELA and typDokumentu, using POLE as the
 * column name and LABEL as the caption.
 */
using EvviRio.AppCode.Common;

namespace EvviRio.Mod
{
    public class FldLabelDef
    {
        TypDokumentu _typDokumentu;
        string _TYP;
        string _POLE;
        string _LABEL;
        string _TABELA;

        /// <summary>
        /// Set by DetailDef.GetDef from TYP; it is not taken straight from the server data.
        /// </summary>
        public TypDokumentu typDokumentu
        {
            get { return _typDokumentu; }
            set { _typDokumentu = value; }
        }
        public string TYP
        {
            get { return _TYP; }
            set { _TYP = value; }
        }
        public string POLE
        {
            get { return _POLE; }
            set { _POLE = value; }
        }
        public string LABEL
        {
            get { return _LABEL; }
            set { _LABEL = value; }
        }

        public string TABELA
        {
            get { return _TABELA; }
            set { _TABELA = value; }
        }
    }
}
