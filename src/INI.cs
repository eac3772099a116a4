using System;
using System.IO;
using static TagState_v1.util;
using static TagState_v1.clsUOM;
using System.Text.Json;
using static TagState_v1.SigGen;
using System.Text.Json.Serialization;

namespace TagState_v1
{
    #region INI
    /// <summary>
    /// Holds the app settings, kept as indented JSON in the Welralor folder under local app data.
    /// </summary>
    public class INI
    {
        public static string LocalAppsWelralor { get; set; } = 
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Welralor";
        /// <summary>
        /// Built once from LocalAppsWelralor, so changing that folder later does not move this
        /// file.
        /// </summary>
        public static string INIfileName { get; set; } = LocalAppsWelralor + "\\welralor_v3.ini";
        public static string Desktop { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        public static clsINIvals Vals = new clsINIvals();

        public class clsINIvals
        {
            public string DMScom { get; set; } = "";
            public E_UOM UOM { get; set; } = E_UOM.mm;
            public clsINIfactory F { get; set; } = new clsINIfactory();
            public clsWDMS wDMS { get; set; } = new clsWDMS();
        }
            public class clsINIfactory
            {
                public string stageCom { get; set; } = "";
                public clsStage.E_stageType stageType { get; set; } = clsStage.E_stageType.none;
                public bool stageFullRange { get; set; } = false;
                public string DMMcom { get; set; } = "";
                public clsDMM.E_DMMtype DMMtype { get; set; } = clsDMM.E_DMMtype.K2700;
                public bool DMMmulti { get; set; } = false;
                public string GCcom { get; set; } = "";
                public string scopeCom { get; set; } = "";
                public Scope.E_scopeType scopeType { get; set; } = Scope.E_scopeType.Rigol_2072;
                public string sigGenCom { get; set; } = "";
                public E_sigGenType sigGenType { get; set; } = E_sigGenType.DG1022;
            }
            public class clsWDMS
            {
                /// <summary>
                /// The default is built from Desktop when the object is created, and a value loaded
                /// from JSON replaces it.
                /// </summary>
                public string saveDataFile { get; set; } = Desktop + "\\welralor.txt";
                public bool saveData { get; set; } = false;
                public bool OutOfRangeDiscard { get; set; } = true;
                public int row1Serial { get; set; } = 0;
                public int row2Serial { get; set; } = 0;
                public int row3Serial { get; set; } = 0;
                public int row4Serial { get; set; } = 0;
            }
        
        #region init
        /// <summary>
        /// A missing file is first written from the current Vals. Content that fails to deserialize
        /// is deleted, and the recursive call then writes the current Vals again and reads them
        /// back.
        /// </summary>
        public static void getINI()
        {
            if (!File.Exists(INIfileName)) setINI();
            StreamReader sr = new StreamReader(INIfileName);
            string sx=sr.ReadToEnd();
            // The reader is closed before the catch can delete the file, because an open handle
            // would block File.Delete on Windows.
            sr.Close();
            try
            {
                Vals = JsonSerializer.Deserialize<clsINIvals>(sx);
            }
            catch
            {
                File.Delete(INIfileName);
                getINI();
            }
        }
        public static bool setINI()
        {
            // File.WriteAllText does not create folders, so the folder is made first.
            if (!Directory.Exists(LocalAppsWelralor)) Directory.CreateDirectory(LocalAppsWelralor);
            var jw = new JsonSerializerOptions();
            jw.WriteIndented = true;
            string jstr =  JsonSerializer.Serialize(Vals, jw);
            File.WriteAllText(INIfileName, jstr);
            return true;
        }
        public static void SaveToJsonFile(clsINIvals iniVals, string filePath)
        {
            string json = JsonSerializer.Serialize(iniVals, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// An empty path means INIfileName. A read failure shows the error and returns the default
        /// values.
        /// </summary>
        public static clsINIvals LoadFromJsonFile(string filePath="")
        {
            if (filePath == "") filePath = INIfileName;
            string json;
            try
            {
                json = File.ReadAllText(filePath);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("INI load fail:" + e.ToString());
                return new clsINIvals();
            }
            clsINIvals iniVals = JsonSerializer.Deserialize<clsINIvals>(json);
            return iniVals;
        }
        #endregion init


    }
    #endregion INI
}
