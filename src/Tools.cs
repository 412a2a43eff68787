/*
 * Static helpers for a Windows CE forms app, mostly extension methods on DataGrid, plus layout,
 * logging, encryption, update and native-call wrappers. The current row survives a rebind:
 * SaveCursor keeps a property value in the grid's Tag, and RestoreCursor finds that row again and
 * clears the Tag. Column widths are saved by setGridColumns to XML files in a cfg folder beside
 * the executable. SetPercentageColumnWidth sizes columns by percentage, then lets getGridColumns
 * apply any saved widths. Most methods swallow every exception, so a failure leaves the grid, form
 * or file as it was. Entity gives shallow cloning, and GridConfig is the saved width record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using System.IO;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using EvviRio.Forms;
using System.Diagnostics;
using System.Net;
using EvviRio.AppCode.Controls.Code;
using EvviRio.Models;
using System.Runtime.InteropServices;

namespace EvviRio
{
    public static class Tools
    {
        /// <summary>
        /// Shared by Encrypt and Decrypt, which pass it with vector to every RijndaelHelper they
        /// create; it is public and mutable, so changing it changes every later call.
        /// </summary>
        public static byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                               0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                               0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                               0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Sixteen-byte companion to key; passed together with it to RijndaelHelper.
        /// </summary>
        public static byte[] vector = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                  0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };


        /// <summary>
        /// Native import from rapi.dll; it fills the struct below, which is marshalled sequentially
        /// with Unicode strings.
        /// </summary>
        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        public static extern int CeGetVersionEx(out CEOSVERSIONINFO VersionInformation);

        //Version Structure for Windows CE
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CEOSVERSIONINFO
        {
            public UInt32 dwOSVersionInfoSize;
            public UInt32 dwMajorVersion;
            public UInt32 dwMinorVersion;
            public UInt32 dwBuildNumber;
            public UInt32 dwPlatformId;
            /// <summary>
            /// Marshalled inline as a fixed buffer of 128 characters, so the struct has a fixed
            /// size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }

        /// <summary>
        /// Native import from coredll.dll; in this class it is called only by SetMockDate.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern void SetLocalTime(ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Field order and ushort widths match the native SYSTEMTIME layout expected by
        /// SetLocalTime; reordering them would set the wrong fields.
        /// </summary>
        struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

  
        /// <summary>
        /// Doubles every single quote, so "it's" becomes "it''s"; null gives an empty string
        /// instead of throwing.
        /// </summary>
        public static string ToJson(this string o)
        {
            if (o == null)
                return string.Empty;
            return o.Replace("'", "''");

        }

        /// <summary>
        /// Rebuilds the tree from k.OPIS split on the literal "`~`": the first piece becomes the
        /// only root node and every later piece a child of it, so "A`~`B`~`C" gives root A with
        /// children B and C.
        /// </summary>
        public static void BuildTree(this Kodk k, TreeView t)
        {
            t.Nodes.Clear();

            var milestones = Regex.Split(k.OPIS, "`~`");

            // Regex.Split returns at least one element, so for a non-null OPIS the root node is
            // always added, even when the text holds no separator.
            if (milestones.Length > 0)
            {
                t.Nodes.Add(milestones[0]);

                for (int i = 1; i < milestones.Length; i++)
                {
                    t.Nodes[0].Nodes.Add(milestones[i]);
                }
                t.ExpandAll();
            }
        }

        /// <summary>
        /// Shallow copy via the non-public MemberwiseClone found by reflection on the runtime type;
        /// referenced objects are shared between original and copy.
        /// </summary>
        public static T Clone<T>(this T obj)
        {

            var inst = obj.GetType().GetMethod("MemberwiseClone",
            BindingFlags.Instance | BindingFlags.NonPublic);

            return (T)inst.Invoke(obj, null);
        }

        /// <summary>
        /// Rebuilds the first table style's columns in their original order, replacing each column
        /// whose MappingName matches a ColorColumn Name with a CustomColumnTextBox built from the
        /// first match.
        /// </summary>
        public static void SetColumColor(this DataGrid dg, List<ColorColumn> cfg)
        {
            GridColumnStylesCollection grds = dg.TableStyles[0].GridColumnStyles;

            // The columns are copied out before Clear, because the collection is emptied and
            // refilled while they are still needed.
            List<DataGridTextBoxColumn> ccs = new List<DataGridTextBoxColumn>();

            foreach (DataGridTextBoxColumn col in grds)
            {
                ccs.Add(col);
            }

            dg.TableStyles[0].GridColumnStyles.Clear();

            for (int i = 0; i < ccs.Count; i++)
            {
                var list = cfg.Where(d => d.Name == ccs[i].MappingName);

                if (list.Any())
                {
                    DataGridTextBoxColumn col = ccs[i] as DataGridTextBoxColumn;

                    // The new column takes over header, mapping, null text, descriptor, site and
                    // width, so only its drawing differs from the column it replaces.
                    CustomColumnTextBox cTb = new CustomColumnTextBox(list.First())
                    {
                        HeaderText = col.HeaderText,
                        MappingName = col.MappingName,
                        NullText = col.NullText,
                        PropertyDescriptor = col.PropertyDescriptor,
                        Site = col.Site,
                        Width = col.Width
                    };

                    dg.TableStyles[0].GridColumnStyles.Add(cTb);
                }
                else
                {
                    dg.TableStyles[0].GridColumnStyles.Add(ccs[i]);
                }


            }

        }

        /// <summary>
        /// Stores in dg.Tag the string form of the named property, matched case-insensitively, of
        /// the current row's item; RestoreCursor uses it to find the row again after the list is
        /// rebuilt.
        /// </summary>
        public static void SaveCursor<T>(this DataGrid dg, string PropName)
        {
            try
            {
                var lst = dg.DataSource as List<T>;

                Type t = Type.GetType(typeof(T).FullName);

                var props = t.GetProperties();

                var prop = props.Where(d => d.Name.ToUpper() == PropName.ToUpper()).First();

                // Throws when DataSource is not a List<T>, the row is out of range or the value is
                // null; the catch then leaves Tag as it was.
                string val = prop.GetValue(lst[dg.CurrentRowIndex], null).ToString();

                dg.Tag = val;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Finds the first item whose named property, as a string, equals the value SaveCursor left
        /// in Tag, then makes that row current and selected.
        /// </summary>
        public static void RestoreCursor<T>(this DataGrid dg, string PropName)
        {
            try
            {
                int idx = 0;

                var lst = (dg.DataSource as List<T>);
                Type t = Type.GetType(typeof(T).FullName);

                var props = t.GetProperties();

                var prop = props.Where(d => d.Name.ToUpper() == PropName.ToUpper());

                // A null Tag throws here and the catch ends the method, so nothing moves when no
                // cursor was saved.
                var tst = dg.Tag.ToString();

                foreach (var e in lst)
                {
                    string val = prop.First().GetValue(e, null).ToString();

                    if (val == tst)
                    {
                        // Tag is cleared only on a match; when no item matches, the saved value
                        // stays for a later call.
                        dg.Tag = null;

                        dg.CurrentRowIndex = idx;

                        // Row 0 is unselected first so it is not left highlighted alongside the
                        // restored row.
                        dg.UnSelect(0);

                        dg.Select(dg.CurrentRowIndex);

                        break;
                    }
                    idx++;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unselects the rows of the bound list; called before a new DataSource is bound, since
        /// Mono's DataGrid keeps the selected row numbers across a rebind.
        /// </summary>
        public static void UnSelectAll(this DataGrid dg)
        {
            try
            {
                var lst = dg.DataSource as System.Collections.IList;
                // The null check in the loop condition skips the loop when DataSource is not an
                // IList.
                for (int i = 0; lst != null && i < lst.Count; i++)
                    if (dg.IsSelected(i))
                        dg.UnSelect(i);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Selects the first row when there is one (on an empty list the grid would stop
        /// following the current cell).
        /// </summary>
        public static void SelectFirstRow(this DataGrid dg)
        {
            try
            {
                // A null or non-list DataSource throws here and the catch leaves the grid
                // untouched.
                if ((dg.DataSource as System.Collections.IList).Count == 0)
                    return;
                dg.CurrentRowIndex = 0;
                dg.Select(dg.CurrentRowIndex);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Selects, that is highlights, the whole row under the current cell; errors such as an
        /// empty grid are swallowed.
        /// </summary>
        public static void SetFullSelect(this DataGrid dg)
        {
            try
            {
                dg.Select(dg.CurrentCell.RowNumber);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Returns the item behind the current cell's row, or default(T) when DataSource is not a
        /// List&lt;T&gt; or the row is out of range.
        /// </summary>
        public static T GetCurrent<T>(this DataGrid dg)
        {
            T obj =  default(T);

            try
            {

                var row = dg.CurrentCell.RowNumber;

                List<T> lst = dg.DataSource as List<T>;

                obj = lst[row];

            }
            catch 
            {
               
            }
            return obj;
        }

        /// <summary>
        /// Sets each column to a percentage of the grid width, in per order. The width drops by one
        /// before each column, and the last column loses a margin of 34 when there are more rows
        /// than VisibleRowCount, otherwise 22.
        /// </summary>
        public static void __SetPercentageColumnWidth<T>(this DataGrid dg, int[] per)
        {
            try
            {

                int width = dg.Width;

                int vrcnt = dg.VisibleRowCount;

                int cnt = (dg.DataSource as List<T>).Count;
                int margin = cnt > vrcnt ? 34 : 22;
                

                if (dg.TableStyles.Count > 0)
                {
                    int i = 0;
                    foreach (DataGridColumnStyle ds in dg.TableStyles[0].GridColumnStyles)
                    {
                        width --;
                        // Decimal product cast to int truncates; with width 240 and per {50,50}
                        // over more rows than fit, column 1 gets 239*0.5=119 and column 2 gets
                        // 238*0.5=119 minus 34 = 85.
                        ds.Width = (int)(width * ((decimal)per[i] / 100.00M));
                        i++;
                        ds.Width -= (i == dg.TableStyles[0].GridColumnStyles.Count ? margin : 0);
                    };
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same percentage sizing as __SetPercentageColumnWidth, then, when typ is not empty, lets
        /// getGridColumns overwrite widths saved earlier under this grid name and typ.
        /// </summary>
        public static void SetPercentageColumnWidth<T>(this DataGrid dg, int[] per,string typ)
        {
            try
            {
                int width = dg.Width;

                int vrcnt = dg.VisibleRowCount;

                int cnt = (dg.DataSource as List<T>).Count;
                int margin = cnt > vrcnt ? 34 : 22;


                if (dg.TableStyles.Count > 0)
                {
                    int i = 0;
                    foreach (DataGridColumnStyle ds in dg.TableStyles[0].GridColumnStyles)
                    {
                        width--;
                        // If per has fewer entries than there are columns, the index throws and
                        // the catch keeps the widths already set while skipping the saved widths.
                        ds.Width = (int)(width * ((decimal)per[i] / 100.00M));
                        i++;
                        ds.Width -= (i == dg.TableStyles[0].GridColumnStyles.Count ? margin : 0);
                    };
                }

                if(typ != string.Empty)
                    getGridColumns(dg,typ);
                
            }
            catch
            {

            }
        }

        /// <summary>
        /// Removes the column whose MappingName equals mappingName from the first table style;
        /// nothing happens without table styles, and any exception is swallowed.
        /// </summary>
        public static void HideColumnByMappingName (this DataGrid dg, string mappingName)
        {
            try
            {
                if (dg.TableStyles.Count > 0)
                {
                    foreach (DataGridColumnStyle ds in dg.TableStyles[0].GridColumnStyles)
                    {
                        if(ds.MappingName == mappingName)
                        {
                            dg.TableStyles[0].GridColumnStyles.Remove(ds);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Saves the lower-cased header text and current width of every column through saveConfig,
        /// for getGridColumns to read back by header later.
        /// </summary>
        internal static void setGridColumns(DataGrid Grid, string typ)
        {
            List<GridConfig> cfg = new List<GridConfig>();

            try
            {
                if (Grid.TableStyles.Count > 0)
                {

                    foreach (var ds in Grid.TableStyles[0].GridColumnStyles)
                    {
                        var cnf = new GridConfig()
                        {
                            ColName = (ds as DataGridColumnStyle).HeaderText.ToLower(),
                            Width = (ds as DataGridColumnStyle).Width
                        };

                        cfg.Add(cnf);
                    }
                    saveConfig(cfg, Grid.Name, typ);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes cfg as XML to the cfg folder, creating the folder when missing; the file name is
        /// the lower-cased grid name, "_", and the lower-cased typ, with ".xml" appended.
        /// </summary>
        private static void saveConfig(List<GridConfig> cfg,string name, string typ)
        {
            string path = getCurrentDirectory();

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            XmlSerializer serial = new XmlSerializer(typeof(List<GridConfig>));
            // The writer overwrites any earlier file of the same name.
            TextWriter writer = new StreamWriter(path + name.ToLower() + "_" + typ.ToLower() + ".xml");
            serial.Serialize(writer, cfg);
            writer.Close();
        }

        /// <summary>
        /// Folder of the executing assembly's CodeBase, turned from a URI into a local path,
        /// followed by "\cfg\".
        /// </summary>
        private static string getCurrentDirectory()
        {
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\" + @"cfg" + @"\";
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it; TurnOffAutoDeploy is written as 0 when on is
        /// true and 1 when it is false.
        /// </summary>
        internal static void KeyboardEnable(bool on)
        {
            RegistryKey key =
            Registry.CurrentUser.CreateSubKey("ControlPanel\\SIP");
            if (key != null)
            {
                key.SetValue("TurnOffAutoDeploy", on ? 0 : 1, RegistryValueKind.DWord);
                key.Close();
            }
        }

        /// <summary>
        /// Applies saved widths to columns whose lower-cased header text matches a saved ColName;
        /// columns not in the file, or saved with width 0, keep their current width.
        /// </summary>
        internal static void getGridColumns(DataGrid Grid, string typ)
        {
            try
            {
                var cfg = getConfig(Grid.Name, typ);

                if (Grid.TableStyles.Count > 0)
                {
                    foreach (var ds in Grid.TableStyles[0].GridColumnStyles)
                    {
                        var vColumnStyle = ds as DataGridColumnStyle;

                        var gc = cfg.Find(g => g.ColName == vColumnStyle.HeaderText.ToLower());

                        if(gc!=null && gc.Width!=0)
                            vColumnStyle.Width = gc.Width;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Parses hex digits after removing '#' and forces alpha to 255; "#0000FF" parses to 255,
        /// whose ARGB has alpha 0, and becomes opaque blue. Non-hex input throws FormatException to
        /// the caller.
        /// </summary>
        public static Color getColor(string htmlColor)
        {
            int c = int.Parse(htmlColor.Replace("#", ""), System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(255, Color.FromArgb(c));
        }

        /// <summary>
        /// Reads the saved list for name and typ; a missing or unreadable file gives an empty list,
        /// so getGridColumns changes nothing.
        /// </summary>
        private static List<GridConfig> getConfig(string name,string typ)
        {
            List<GridConfig> cfg = new List<GridConfig>();
            try
            {
                string path = getCurrentDirectory();

                XmlSerializer deserial = new XmlSerializer(typeof(List<GridConfig>));
                FileStream fileStream = new FileStream(path + name + "_" + typ + ".xml", FileMode.Open);
                using (TextReader reader = new StreamReader(fileStream))
                    cfg = (List<GridConfig>)deserial.Deserialize(reader);
            }
            catch
            {

            }

            return cfg;
        }

        /// <summary>
        /// Sizes b to a 1/Buttons share of its parent minus offset, then places it; parent 240,
        /// Buttons 2 and offset 6 give width 114, and the Right cases put x at 114+6=120.
        /// </summary>
        internal static void getWidth(Control b, int Buttons, int offset,ButtonOffset o)
        {
            Control parrent = b.Parent;

            // Integer division; Buttons 0 throws DivideByZeroException, which is not caught here.
            b.Width = parrent.Width / Buttons - offset;

            switch(o)
            {
                case ButtonOffset.Left:
                    b.Location = new Point(3, b.Location.Y);
                    break;

                case ButtonOffset.LeftBottom:
                    // The bottom variants put the control 10 pixels above the parent's bottom
                    // edge.
                    b.Location = new Point(3, parrent.Height - b.Height - 10);
                    break;

                case ButtonOffset.Right:
                    b.Location = new Point(b.Width + offset, b.Location.Y);
                    break;

                case ButtonOffset.RightBottom:
                    b.Location = new Point(b.Width + offset, parrent.Height - b.Height - 10);
                    break;

            }

        }

        internal static void AddLogDB(string p)
        {
            try
            {
                DateTime d = DateTime.Now;

                using (StreamWriter w = new StreamWriter(@"\DbMacLog.txt", true))
                {
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Appends one timestamped line, "time =&gt; p", to \macLog.txt in the file system root;
        /// write failures are swallowed so logging never throws.
        /// </summary>
        internal static void AddLog(string p)
        {
            try
            {
                DateTime d = DateTime.Now;

                using (StreamWriter w = new StreamWriter(@"\macLog.txt", true))
                {
                    w.WriteLine(d.ToString("yyyy-MM-dd-hh:mm:ss") + " => " + p);
                    w.Close();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes the log file that AddLog appends to; errors are ignored.
        /// </summary>
        internal static void delLog()
        {
            try
            {
                if (File.Exists(@"\macLog.txt"))
                {
                    File.Delete(@"\macLog.txt");
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Encrypts str with RijndaelHelper built from key and vector and returns the ciphertext as
        /// Base64; exceptions reach the caller.
        /// </summary>
        internal static string Encrypt(string str)
        {
            string encryptedMessage;
            using (var rijndaelHelper = new RijndaelHelper(key, vector))
            {
                var ciphertext = rijndaelHelper.Encrypt(str);
                encryptedMessage = Convert.ToBase64String(ciphertext);
            }
            return encryptedMessage;
        }
        /// <summary>
        /// Reverses Encrypt: Base64-decodes and decrypts; invalid Base64 or a failed decrypt
        /// returns an empty string instead of throwing.
        /// </summary>
        internal static string Decrypt(string str)
        {
            string decryptedMessage = string.Empty;
            using (var rijndaelHelper = new RijndaelHelper(key, vector))
            {
                try
                {
                    byte[] cipherData = Convert.FromBase64String(str);
                    decryptedMessage = rijndaelHelper.Decrypt(cipherData);
                }
                catch { }
            }
            return decryptedMessage;
        }
        /// <summary>
        /// Compares the app's version, read from label6 of a new LoginForm, with the text of the
        /// device's version file. isConnection becomes true only after the whole reply is read, so
        /// a failed request leaves both flags false and both versions empty.
        /// </summary>
        internal static Versioning SprawdzAktualnaWersje()
        {
            Versioning v = new Versioning() { isConnection = false, isOk = false, curVer = string.Empty, serVer = string.Empty };
            try
            {
                var f = new LoginForm(false);

                var cVer = f.label6.Text;

                var purl = MainForm.myConfig.MyDevice.GetVersionFile();

                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(purl);

                // A configured HttpUser sends explicit credentials; an empty one falls back to the
                // process's default credentials.
                if(MainForm.myConfig.MyDevice.HttpUser!=string.Empty)
                {
                    http.Credentials = new NetworkCredential(MainForm.myConfig.MyDevice.HttpUser, MainForm.myConfig.MyDevice.HttpPass);
                }
                else
                {
                    http.Credentials = CredentialCache.DefaultCredentials;
                }
                  

                HttpWebResponse response = (HttpWebResponse)http.GetResponse();

                System.IO.Stream stream = response.GetResponseStream();
                
                System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);

                string sVer = reader.ReadToEnd();
                reader.Close();
                response.Close();

                v.isConnection = true;
                // Exact string comparison, so any extra whitespace or newline in the server file
                // counts as a different version.
                v.isOk = (sVer == cVer);
                v.serVer = sVer;
                v.curVer = cVer;
            }
            catch
            {

            }
            return v;
        }

        
        /// <summary>
        /// Downloads the CAB installer from BaseUrl, saves it in the application folder, launches
        /// it through the shell and exits the app; any failure shows a message instead.
        /// </summary>
        internal static void getInstall()
        {
            try
            {
                var purl = string.Format("{0}/install/InstalacjaMOM.CAB", MainForm.myConfig.MyDevice.BaseUrl);

                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(purl);

                http.Credentials = new NetworkCredential(MainForm.myConfig.MyDevice.HttpUser, MainForm.myConfig.MyDevice.HttpPass);

                HttpWebResponse response = (HttpWebResponse)http.GetResponse();

                System.IO.Stream stream = response.GetResponseStream();

                // The buffer is sized from ContentLength; an unknown length of -1 throws here and
                // ends in the message box.
                byte[] bytes = new byte[response.ContentLength];

                int remainbytes = bytes.Length;
                int offset = 0;

                while (remainbytes > 0)
                {
                    int read = stream.Read(bytes, offset, remainbytes);
                    // Read can return fewer bytes than asked, so the loop continues until the
                    // buffer is full or the stream ends, and only offset bytes are written.
                    if (read == 0) break;
                    offset += read;
                    remainbytes -= read;
                }

                var path = string.Format(@"{0}\{1}", MainForm.myConfig.MyDevice.GetPthAppl(), @"InstalacjaMOM.CAB");

                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);

                fs.Write(bytes, 0, offset);
                fs.Close();

                stream.Close();

                Process.Start(new ProcessStartInfo()
                {
                    FileName = path,
                    UseShellExecute = true,
                    WorkingDirectory = MainForm.myConfig.MyDevice.GetPthAppl()
                });

                // Exits so the installer can run while the app is closed.
                Application.Exit();
            }
            catch (Exception)
            {
                MessageBox.Show("Brak pliku instalacji");
            }
        }

     


        /// <summary>
        /// Replaces update.bat in the application folder with a silent Wceload command for dest
        /// followed by "set /p", and returns the batch file's path.
        /// </summary>
        private static string CreateBat(string dest)
        {
            var fp = string.Format(@"{0}\{1}", MainForm.myConfig.MyDevice.GetPthAppl(), @"update.bat");

            if (File.Exists(fp))
            {
                File.Delete(fp);
            }

            using (StreamWriter sw = File.AppendText(fp))
            {
                sw.WriteLine(@"Wceload.exe /noui  /silent /noaskdest " + @"""" + dest + @"""");
                sw.WriteLine(@"set /p");
                sw.Flush();
                sw.Close();
            }

            return fp;
        }



        /// <summary>
        /// Sets each column to a floored percentage of the grid width minus 25: width 265 gives
        /// 240, and 30 gives 72.
        /// </summary>
        internal static void setConlumnWidth(DataGrid dgPACZ, int[] colPC)
        {
            int ver = dgPACZ.Width - 25;
            int i = 0;

            if (dgPACZ.TableStyles.Count > 0)
            {
                foreach (DataGridTextBoxColumn ds in dgPACZ.TableStyles[0].GridColumnStyles)
                {
                    // The try is per column, so a missing percentage skips only that column and
                    // the loop still advances i.
                    try
                    {
                        ds.Width = (int)Math.Floor(((double)ver) * colPC[i] / 100);
                    }
                    catch
                    {
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// For fixed dialogs, moves controls anchored to the bottom down by 25 pixels, or makes
        /// them 25 pixels taller when also anchored to the top.
        /// </summary>
        internal static void Wilder(Form f)
        {
            if (f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
            {
                foreach (Control c in f.Controls)
                {
                    // The anchor is checked by its text, so combined values such as "Top, Bottom"
                    // match both tests.
                    if (c.Anchor.ToString().ToUpper().Contains("BOTTOM"))
                    {
                        if (c.Anchor.ToString().ToUpper().Contains("TOP"))
                        {
                            c.Height += 25;
                        }
                        else
                        {
                            c.Location = new Point(c.Location.X, c.Location.Y + 25);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides every control named "autoCls" placed directly on the form; controls nested inside
        /// containers are not searched.
        /// </summary>
        internal static void disableClose(Form main)
        {
            try
            {
                foreach(Control c in main.Controls)
                {
                    if(c.Name=="autoCls")
                    {
                        c.Visible = false;
                    }
                }
            }
            catch { } 
        }

        /// <summary>
        /// Builds "pod dat buf" from a text with backticks removed, split on '~', taking the part
        /// after '&gt;' in pieces 1, 2 and 4. "a~x&gt;B~y&gt;P~z~w&gt;D" gives "P D B"; too few
        /// pieces give the default.
        /// </summary>
        internal static string createOpis(string p)
        {
            string ret = "Brak informacji";
            try
            {
                string[] fst = p.Replace("`","").Split('~');
                string[] buf = fst[1].Split('>');
                string[] pod = fst[2].Split('>');
                string[] dat = fst[4].Split('>');

                ret = string.Format("{0} {1} {2}", pod[1], dat[1], buf[1]);

            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Only the exact culture name "en-US" passes; any other shows an error box and returns
        /// false.
        /// </summary>
        internal static bool CheckRegional()
        {
            bool ret = true;
            string curReg = System.Globalization.CultureInfo.CurrentCulture.Name;
            if (curReg != "en-US")
            {
                MessageBox.Show(string.Format("Ustawienia regionalne czytnika są nieprawidłowe! Aktualnie ustawienia: {0}. Ustaw 'en-US'. Aplikacja zostanie zamknięta!", curReg), "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when exactly one listed process has the name
        /// AppDomain.CurrentDomain.ToString() gives; zero or several matches give false.
        /// </summary>
        internal static bool CheckIsAlone()
        {
            var ret = false;
            int proCount = 0;
            MacroTerminal.Code.Process[] processlist = MacroTerminal.Code.Process.GetProcesses();
            string modeName = AppDomain.CurrentDomain.ToString();

            for (int i = 0; i < processlist.Length; i++)
            {
                if (processlist[i].ProcessName.Equals(modeName))
                {
                    proCount++;
                }
            }
            if (proCount == 1)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Sets the device clock only when reading DateTime.Now throws; normally the try succeeds
        /// and nothing changes.
        /// </summary>
        internal static void SetMockDate()
        {
            try
            {
                var d = DateTime.Now;
            }
            catch(Exception)//for MC22
            {
               
                //Set date 2018-01-31
                var time = new SYSTEMTIME();
                time.wDay = 31;
                time.wDayOfWeek = 3;
                time.wHour = 10;
                time.wMilliseconds = 10;
                time.wMinute = 10;
                time.wMonth = 1;
                time.wSecond = 10;
                time.wYear = 2018;

                SetLocalTime(ref time);
            }
        }

        /// <summary>
        /// Centres the picture horizontally on the form and keeps its Y; form width 240 and picture
        /// width 100 give x 70.
        /// </summary>
        internal static void CenterImage(LoginForm login, PictureBox pictureBox1)
        {
            try
            {
                pictureBox1.Location = new Point((login.Width / 2) - (pictureBox1.Width / 2), pictureBox1.Location.Y);
            }
            catch { }
           
        }

        /// <summary>
        /// Maps the one-letter codes M, L, D and P; any other value, including null, gives Brak.
        /// </summary>
        internal static TypStan ConvertToTypStan(string p)
        {
            TypStan ret = TypStan.Brak;
            switch(p)
            {
                case "M":
                    ret = TypStan.Material;
                    break;
                case "L":
                    ret = TypStan.Lokalizacja;
                    break;
                case "D":
                    ret = TypStan.Dostawa;
                    break;
                case "P":
                    ret = TypStan.Paleta;
                    break;
                default:
                    ret = TypStan.Brak;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Kills the current process at once, so no form closing handlers or finally blocks run.
        /// </summary>
        internal static void Close()
        {
            Process.GetCurrentProcess().Kill();
        }


        internal static void Collect()
        {
            // wait for finalizers to release locked files etc...
            System.GC.Collect();
            // Finalizers run only after Collect has queued them, so the wait must come second for
            // their resources to be released before returning.
            System.GC.WaitForPendingFinalizers();

        }


    }
}

/// <summary>
/// Base for cloneable models; the shallow copy shares referenced objects, and subclasses may
/// override for deeper copies.
/// </summary>
public abstract class Entity : ICloneable
{
    #region ICloneable Members

    public virtual object Clone()
    {
        return MemberwiseClone();
    }

    #endregion ICloneable Members
}

namespace EvviRio
{
    /// <summary>
    /// One saved column width, matched by lower-cased header text; XmlSerializer writes ColName and
    /// Width, and a Width of 0 is skipped when widths are applied.
    /// </summary>
    public class GridConfig : Entity
    {
        private string _ColName = string.Empty;
        private int _Width = 0;

        public string ColName
        {
            get
            {
                return _ColName;
            }
            set
            {
                if (_ColName != value)
                    _ColName = value;
            }
        }
        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                if (_Width != value)
                    _Width = value;
            }
        }
    }

    /// <summary>
    /// Hex colour strings in the "#RRGGBB" form that getColor parses; the fields are static but not
    /// readonly, so code can reassign them.
    /// </summary>
    public static class MacroColors
    {
        public static string PRZYJĘCIE = @"#EF7F00";
        public static string REORGANIZACJA = @"#EF7F00";
        public static string KOMPLETACJA = @"#EF7F00";
        public static string WYDANIE = @"#EF7F00";
        public static string INWENTURA = @"#EF7F00";
        public static string STANYMAG = @"#727272";
        public static string OK = @"#EF7F00";
        public static string CANCEL = @"#969696";
    }
}
