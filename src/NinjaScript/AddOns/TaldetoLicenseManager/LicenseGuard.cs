namespace Taldeto.Licensing
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Net;
    using System.Text;

    /// <summary>
    /// This PC's licence. The licence server, at the address in TALDETO_LICENSE_SERVER, grants or
    /// refuses a key for this PC; what it grants is kept in a small file under Taldeto in the
    /// user's application-data folder.
    /// </summary>
    public static class LicenseGuard
    {
        private const string NoLicence = "No licence is activated on this PC.";

        /// <summary>
        /// Two lines: the key, and the end date that the server granted with it.
        /// </summary>
        private static readonly string LicenseFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Taldeto", "license.txt");

        public static string StatusText()
        {
            if (!File.Exists(LicenseFile))
                return NoLicence;
            string[] kept = File.ReadAllLines(LicenseFile);
            string key = kept[0];
            return "Licence ..." + key.Substring(Math.Max(0, key.Length - 4)) + " is active on this PC until " + kept[1] + ".";
        }

        public static string Redeem(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("Enter a licence key to activate this PC.");
            return Ask("activate", key.Trim(), false);
        }

        public static string RefreshNow()
        {
            if (!File.Exists(LicenseFile))
                throw new InvalidOperationException(NoLicence);
            return Ask("refresh", File.ReadAllLines(LicenseFile)[0], true);
        }

        public static void DeactivateLocal()
        {
            File.Delete(LicenseFile);
        }

        /// <summary>
        /// Posts the key and this PC's name to the server's action. A grant answers 200 with the
        /// end date as plain text, and is kept; a refusal answers 403 with its reason, which is
        /// thrown, and removes the kept licence when forgetOnRefusal is set.
        /// </summary>
        private static string Ask(string action, string key, bool forgetOnRefusal)
        {
            string server = Environment.GetEnvironmentVariable("TALDETO_LICENSE_SERVER");
            if (string.IsNullOrEmpty(server))
                throw new InvalidOperationException("No licence server is set: TALDETO_LICENSE_SERVER names its address.");

            string until;
            try
            {
                using (WebClient client = new WebClient())
                {
                    NameValueCollection form = new NameValueCollection { { "key", key }, { "machine", Environment.MachineName } };
                    until = Encoding.UTF8.GetString(client.UploadValues(server.TrimEnd('/') + "/" + action, form)).Trim();
                }
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Forbidden)
            {
                if (forgetOnRefusal)
                    DeactivateLocal();
                using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    throw new InvalidOperationException(reader.ReadToEnd().Trim(), e);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(LicenseFile));
            File.WriteAllLines(LicenseFile, new[] { key, until });
            return StatusText();
        }
    }
}
