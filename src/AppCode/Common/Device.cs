/*
 * Holds this terminal's identity and server connection settings, and stores them as XML in a
 * config file in the application folder. The constructor fills in defaults and reads the hardware
 * id. SetFileCfg can switch the config file name when several "mom*.txt" files exist, so it must
 * run before Read or Save to take effect. Read loads the file into a new Device, copies its
 * settings onto this instance and returns the loaded copy; if loading fails, Save writes the
 * current defaults instead. Url and GetVersionFile build server addresses from BaseUrl and
 * ServiceType.
 */
using EvviRio.Forms;
using EvviRio.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// Class <c>Device</c> get unique device_id. 
    /// DeviceId - unique id device
	/// BaseUrl  - server address
	/// ServiceType - 0, 1
    /// </summary>
    public class Device
    {
        public string DeviceId { get; set; }    
        public string BaseUrl { get; set; }
        public string HttpUser { get; set; }
        public string HttpPass { get; set; }
        public string DispVersion { get; set; }
        public string AssenblyVersion { get; set; }
        public bool HideCompetedLines { get; set; }
        /// <summary>
        /// Value 1 selects the "macrowebapi" endpoint in EndpointSuffix; any other value selects
        /// "macroservice/api".
        /// </summary>
        public int ServiceType { get; set; }

        [DllImport("coredll.dll")]
        private extern static bool KernelIoControl(int IoControlCode, IntPtr InputBuffer, int InputBufferSize, byte[] OutputBuffer, int OutputBufferSize, ref int BytesReturned);

        // https://docs.microsoft.com/de-de/windows/win32/api/winioctl/ni-winioctl-ioctl_hal_getdeviceid

        static int FILE_DEVICE_HAL = 0x00000101;
        static int FILE_ANY_ACCESS = 0;
        static int METHOD_BUFFERED = 0;
        /// <summary>
        /// Packs the fields the way CTL_CODE does: 0x101 &lt;&lt; 16 = 0x01010000, 21 &lt;&lt; 2 =
        /// 0x54, and both access and method are 0, so the result is 0x01010054.
        /// </summary>
        static int IOCTL_HAL_GET_DEVICEID = (FILE_DEVICE_HAL << 16) | (FILE_ANY_ACCESS << 14) | (21 << 2) | METHOD_BUFFERED;
        
        /// <summary>
        /// Starts as the default config name; SetFileCfg may replace it, and Save and Read both
        /// build their path from it.
        /// </summary>
        string CfgFileName = "momcfg.txt";

        /// <summary>
        /// These defaults apply until Read copies the values stored in the config file over them.
        /// </summary>
        public Device()
        {
            this.DeviceId = GetDeviceID();
            this.BaseUrl = "http://erp-server.example:8080/";
            this.HttpUser = "admin";
            this.HttpPass = "<password>";
            HideCompetedLines = false;
            ServiceType = 1;
        }

        private string EndpointSuffix()
        {
            return ServiceType == 1 ? "macrowebapi/procexec/batch-query" : "macroservice/api/procexec/batch-query";
        }

        public string Url()
        {
            // Trimming trailing slashes keeps exactly one slash between the base and the suffix:
            // "base/" or "base" with ServiceType 1 both give
            // "base/macrowebapi/procexec/batch-query".
            return string.Format("{0}/{1}", BaseUrl.TrimEnd('/') , EndpointSuffix());
        }

        internal string GetVersionFile()
        {
            // Swaps the batch-query suffix for "install/ver.txt", so the version file sits under
            // the same base address.
            return Url().Replace(EndpointSuffix(), "install/ver.txt");
        }

        // Unique device_id for generate address mac
        private static string GetDeviceID()
        {
            byte[] dataBuffer = new byte[256];
            int dataBufferSize = dataBuffer.Length;
            int bytesReturned = 0;
            // Asks the HAL for the device id in a 256-byte buffer. If the call returns false, the
            // id comes from GetUniqueDeviceID instead.
            var result = KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, dataBuffer, dataBufferSize, ref bytesReturned);
            if (result)
            {
                int nPreambleOffset;
                // Reads 32-bit values at byte offsets 4, 12 and 16 of the returned block. The
                // first is where the GUID-style prefix starts; the other two give the start and
                // length of the bytes appended in hex.
                nPreambleOffset = BitConverter.ToInt32(dataBuffer, 4);
                int dwPresetIDOffset;
                dwPresetIDOffset = BitConverter.ToInt32(dataBuffer, 12);
                int dwPresetIDSize;
                dwPresetIDSize = BitConverter.ToInt32(dataBuffer, 16);

                System.Text.StringBuilder DeviceID = new System.Text.StringBuilder();
                // The prefix is one Int32 printed as 8 hex digits, then three Int16 values printed
                // as 4 hex digits each, all joined by dashes.
                DeviceID.Append(String.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
                                          BitConverter.ToInt32(dataBuffer, nPreambleOffset),
                                          BitConverter.ToInt16(dataBuffer, nPreambleOffset + 4),
                                          BitConverter.ToInt16(dataBuffer, nPreambleOffset + 6),
                                          BitConverter.ToInt16(dataBuffer, nPreambleOffset + 8)));
                for (int i = dwPresetIDOffset; i < dwPresetIDOffset + dwPresetIDSize; i++)
                {
                    DeviceID.Append(String.Format("{0:X2}", dataBuffer[i]));
                }
                return DeviceID.ToString();
            }
            else
                return GetUniqueDeviceID();
        }

        /// <summary>
        /// Get unique device identifier as hex string.
        /// </summary>
        private static string GetUniqueDeviceID()
        {
            string deviceID = string.Empty;
            byte[] devData;
            libGetAdaptersInfo adaptersInfo = new libGetAdaptersInfo();
            devData = adaptersInfo.GetDeviceID("EvviRio");

            foreach (byte b in devData)
            {
                // Each byte becomes two uppercase hex digits, so the 20-byte buffer from
                // libGetAdaptersInfo gives a 40-character id.
                deviceID += string.Format("{0:X2}", b);
            }
            return deviceID;
        }

        internal string GetPthAppl()
        {
            // Takes the folder of the running assembly from its CodeBase URI as a local path; the
            // config files are read from and written to this folder.
            string pthAppl = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            return string.Format("{0}", pthAppl);
        }

        internal void Save()
        {
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(Device));
            string pass = this.HttpPass;
            // The password is encrypted only while it is serialized and is put back in plain form
            // afterwards, so the in-memory object keeps the usable value.
            this.HttpPass = Tools.Encrypt(this.HttpPass);
            //Para 1: sciezka + plik xml,Para 2: dane
            System.IO.TextWriter WriteFileStream = new System.IO.StreamWriter(string.Format("{0}\\{1}", this.GetPthAppl(), CfgFileName));
            mySerializer.Serialize(WriteFileStream, this);
            WriteFileStream.Close();
            this.HttpPass = pass;
        }

        internal Device Read()
        {
            Device dev = new Device();
            FileStream ReadFileStream;
            System.Xml.Serialization.XmlSerializer mySerializer;

            try
            {
                using (ReadFileStream = new FileStream(string.Format("{0}\\{1}", this.GetPthAppl(), CfgFileName), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    mySerializer = new XmlSerializer(typeof(Device));
                    dev = (Device)mySerializer.Deserialize(ReadFileStream);
                    // Only a password read from the file is encrypted; a default one is plain.
                    dev.HttpPass = Tools.Decrypt(dev.HttpPass);

                    // Zamknij czytajacy plik
                    ReadFileStream.Close();
                }
            }
            catch 
            {
                // Runs when the file is missing or cannot be read. It writes this instance's
                // current values to the file, while the returned dev keeps the constructor
                // defaults.
                Save();
            }

            dev.BaseUrl = dev.BaseUrl.Trim();

            // Address, password, login, ServiceType and HideCompetedLines are copied into this
            // object. DeviceId stays as read from the hardware.
            this.BaseUrl = dev.BaseUrl.Trim();
            this.HttpPass = dev.HttpPass;
            this.HttpUser = dev.HttpUser;
            this.ServiceType = dev.ServiceType;
            this.HideCompetedLines = dev.HideCompetedLines;

            // Major and minor are each padded to two digits, so version 1.2 gives "01.02", and
            // AssenblyVersion below becomes "01.02.000".
            this.DispVersion = string.Format("{0}.{1}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString("00"), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString("00"));
            DateTime buildDate = System.IO.File.GetCreationTime(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            buildDate = buildDate.ToUniversalTime();

            this.AssenblyVersion = string.Format("{0}.{1}", DispVersion, "000");
            dev.DispVersion = DispVersion;
            dev.AssenblyVersion = AssenblyVersion;
            return dev;
        }

        internal void SetFileCfg()
        {
            try
            {
                string[] files = Directory.GetFiles(GetPthAppl(), "mom*.txt");
                // With zero or one matching file nothing is shown, and CfgFileName keeps its
                // current value.
                if (files.Count() > 1)
                {
                    int bWidth = Screen.PrimaryScreen.Bounds.Width - 20;
                    int bheight = Screen.PrimaryScreen.Bounds.Height - 60;
                    List<Cfiles> _f = new List<Cfiles>();
                    foreach (var file in files)
                    {
                        var _curF = new FileInfo(file);
                        // "momcfg.txt" is labelled "DOMYŚLNA"; any other file loses "mom" and
                        // ".txt" and is upper-cased, so "momabc.txt" becomes "ABC".
                        var name = _curF.Name == "momcfg.txt" ? "DOMYŚLNA" : _curF.Name.Replace("mom", string.Empty).Replace(".txt", string.Empty).ToUpper();  //12.01.2023 - gen name
                        _f.Add(new Cfiles() { Name = name, FileName = _curF.Name });
                    }
                    // The usable height is shared equally among the buttons. For example, on a
                    // 320-pixel screen the height is 260, and with 2 files each button is 130
                    // high, placed at y 5 and 140.
                    bheight = bheight / files.Count();
                    using (CfgSelect cs = new CfgSelect())
                    {
                        int x = 0;
                        foreach (var cf in _f)
                        {
                            ImageButtonText ib = new ImageButtonText()
                            {
                                Text = cf.Name,
                                Tag = cf.FileName,
                                Width = bWidth,
                                Height = bheight,
                                Location = new System.Drawing.Point(10, x * bheight + (x == 0 ? 5 : 10)),
                                Image = Resources.mcogs,
                                BackColor = System.Drawing.Color.Orange
                            };
                            x++;
                            cs.Controls.Add(ib);
                        }
                        cs.init();
                        cs.ShowDialog();
                        // The file name chosen in the dialog, taken from the button Tag, becomes
                        // the config file used by later Save and Read calls.
                        CfgFileName = cs.fn;
                    }
                }
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// Pairs the label shown on a selection button with the config file name it stands for.
    /// </summary>
    class Cfiles
    {
        public string Name { get; set; }    // Etykieta na przycisku
        public string FileName { get; set; }
    }
}
