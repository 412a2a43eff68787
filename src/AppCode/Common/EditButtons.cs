/*
 * Stores the enabled state and caption of edit buttons. EditButtons groups two Buttons sets,
 * Naglowek and Pozycje. Each set holds four ButtonsDesc entries (Nowy, Edytuj, Usun, Lokalizacje),
 * and each entry carries an Enabled flag and a Text.
 */
using System;
using System.Xml.Serialization;

namespace EvviRio.AppCode.Common
{
    public class EditButtons
    {
        Buttons naglowek;
        Buttons pozycje;
        public Buttons Naglowek { get => naglowek; set => naglowek = value; }
        public Buttons Pozycje { get => pozycje; set => pozycje = value; }
        /// <summary>
        /// The constructor leaves both sets null, so they must be assigned before their buttons are
        /// read.
        /// </summary>
        public EditButtons()
        {

        }
    }

    public class Buttons
    {
        ButtonsDesc nowy;
        ButtonsDesc edytuj;
        ButtonsDesc usun;
        ButtonsDesc lokalizacje;

        public ButtonsDesc Nowy { get => nowy; set => nowy = value; }
        public ButtonsDesc Edytuj { get => edytuj; set => edytuj = value; }
        public ButtonsDesc Usun { get => usun; set => usun = value; }
        public ButtonsDesc Lokalizacje { get => lokalizacje; set => lokalizacje = value; }
    }

    public class ButtonsDesc
    {
        bool enabled;
        String text;
        public bool Enabled { get => enabled; set => enabled = value; }
        public string Text { get => text; set => text = value; }
    }

}
