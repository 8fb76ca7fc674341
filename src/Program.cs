using System;
using System.Windows.Forms;
using net.quarania.utils;
using net.quarania.service;
using f_in_box__lib;
using System.Configuration;
using System.Security.Cryptography;
using System.IO;
using net.quarania.model;

namespace net.quarania {
    /// <summary>
    /// Startup order is fixed: Flash check, then license check, then SWF path check, and only then
    /// the main window. Each failed step ends Main without opening MainForm.
    /// </summary>
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // Make sure flash is installed first
            if (!Global.IsFlashInstalled) {
                // This check sits outside the try block, so a missing Flash install stops startup
                // before anything else is read or logged.
                MessageBox.Show("Oops! Flash Player is needed to use QuaraNia.  Please download this from http://get.adobe.com/flashplayer/");
                LogService.logError("Flash player was not found, aborting.  Please install Flash and try again.");
                return;
            }

            try {
                Version v = Environment.Version;
                LogService.logInfo("Starting QuaraNia " +
                    Application.ProductVersion + "; .net Framework version: " + v.Major + "." + v.Minor + "." + v.Revision + "; Flash Version: " + Global.InstalledFlashVersion.ToString());

                // Load key and IV so we can decrypt license file
                string sKey = "KEYPLACEHOLDERKEYPLACEHOLDERKEY0";
                string sIV = "PLACEHOLDER=";
                // TripleDES accepts only a 16 or 24 byte key and an 8 byte IV. A decoded value of
                // another length makes the setter throw, and the outer catch only logs it.
                TripleDES cryptoService = TripleDES.Create();
                cryptoService.Key = Convert.FromBase64String(sKey);
                cryptoService.IV = Convert.FromBase64String(sIV);

                // Try to decrypt license file, if decryption fails, or license is invalid then show no license page, otherwise load page as usual
                string decryptText = "";
                bool isValidLicense = false;
                License license = null;
                // Any exception here routes to NoLicenseForm, including a missing file, failed
                // decryption, malformed XML, a missing element or a bad number.
                try {
                    decryptText = DecryptTextFromFile("license.dat", cryptoService.Key, cryptoService.IV);
                    license = new License(decryptText);
                    isValidLicense = license.isValid();
                } catch (Exception) {
                    isValidLicense = false;
                }

                // license is non-null in this branch, so MainForm always receives a parsed
                // license.
                if (isValidLicense) {
                    // Make sure the standalone swf can be found
                    if(!File.Exists(ConfigurationSettings.AppSettings[Constants.CONFIG_SWF_PATH])) {
                        LogService.logError("SWF [" + ConfigurationSettings.AppSettings[Constants.CONFIG_SWF_PATH] + "] not found, please modify QuaraNia.exe.config with notepad and provide the swfPath location.");
                        SwfNotFoundForm f = new SwfNotFoundForm();
                        f.ShowDialog();
                        return;
                    }

                    // These two calls must run before the first window is created; here that
                    // window is MainForm.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    MainForm mf = new MainForm();
                    mf.License = license;
                    Application.Run(mf);
                } else {
                    NoLicenseForm testForm = new NoLicenseForm();
                    testForm.StartPosition = FormStartPosition.CenterScreen;
                    Application.Run(testForm);
                }
            } catch (Exception ex) {
                LogService.logError("Application error encountered", ex);
            }
        }

        /// <summary>
        /// Returns only the first decrypted line, so the license XML must fit on one line. Returns
        /// null on decryption or access errors. Other I/O exceptions, such as a missing file, reach
        /// the caller.
        /// </summary>
        public static string DecryptTextFromFile(string FileName, byte[] Key, byte[] IV) {
            try {
                FileStream fsread = File.Open(FileName, FileMode.Open);
                TripleDES DES = TripleDES.Create();

                // Create a decrytor to perform the stream transform.
                ICryptoTransform desdecrypt = DES.CreateDecryptor(Key, IV);

                CryptoStream cs = new CryptoStream(fsread,
                    desdecrypt, CryptoStreamMode.Read);

                // Create the streams used for decryption.
                StreamReader read = new StreamReader(cs);

                string line = read.ReadLine();

                // Read the decrypted bytes from the decrypting stream
                // and place them in a string.

                // Close the streams.
                read.Close();
                // Closing the reader also closes the streams beneath it, so these later Close
                // calls have nothing left to release.
                cs.Close();
                fsread.Close();
                return line;
            }
            catch (CryptographicException) {
                return null;
            }
            catch (UnauthorizedAccessException) {
                return null;
            }
        }
    }
}
