/*
 * Parses the pipe-separated text from the surf API into one object. Each trimmed segment is
 * matched by its leading keyword, and what remains after removing that keyword is the value;
 * numbers use invariant culture, and the credit fields keep only the first word. Unknown segments
 * are ignored, and a repeated keyword overwrites the earlier value.
 */
using System;
using System.Globalization;

namespace ZenbeRix.Browser.Helpers
{
    public class ZenberixtDataClass
    {
        public int CountDown { get; set; }
        public string Url { get; set; }
        public double PayCredit { get; set; }
        public double Credit { get; set; }
        public double Get { get; set; }
        public string Referal { get; set; }
        public string Agent { get; set; }

        public static ZenberixtDataClass CreateClass(string data)
        {
            // Null or empty input returns null, not an object with default values.
            if (string.IsNullOrEmpty(data)) return null;
            string[] splittedData = data.Split('|');

            var model = new ZenberixtDataClass();
            foreach (string d in splittedData)
            {
                var dd = d.Trim();
                // The space is part of the key, so a bare "web" segment leaves Url null.
                if (dd.StartsWith("web "))
                {
                    model.Url = ReplaceFirstOccurrence(dd, "web").Trim();
                }

                // A keyword with no value is skipped; a value such as "15 s" makes int.Parse throw
                // out of CreateClass.
                if (dd.StartsWith("time") && !string.IsNullOrEmpty(dd.Replace("time", "").Trim()))
                {
                    model.CountDown = int.Parse(ReplaceFirstOccurrence(dd, "time").Trim(), CultureInfo.InvariantCulture);
                }

                if (dd.StartsWith("kredit") && !string.IsNullOrEmpty(dd.Replace("kredit", "").Trim()))
                {
                    // Example: "kredit 12.50 credits" becomes "12.50 credits", then "12.50", then
                    // 12.5.
                    model.Credit = double.Parse(ReplaceFirstOccurrence(dd, "kredit").Trim().Split(' ')[0], CultureInfo.InvariantCulture);
                }

                if (dd.StartsWith("paykredit") && !string.IsNullOrEmpty(dd.Replace("paykredit", "").Trim()))
                {
                    model.PayCredit = double.Parse(ReplaceFirstOccurrence(dd, "paykredit").Trim().Split(' ')[0], CultureInfo.InvariantCulture);
                }

                if (dd.StartsWith("dostat") && !string.IsNullOrEmpty(dd.Replace("dostat", "").Trim()))
                {
                    model.Get = double.Parse(ReplaceFirstOccurrence(dd, "dostat").Trim().Split(' ')[0], CultureInfo.InvariantCulture);
                }

                if (dd.StartsWith("agent"))
                {
                    model.Agent = ReplaceFirstOccurrence(dd, "agent").Trim();
                }

                if (dd.StartsWith("referal"))
                {
                    model.Referal = ReplaceFirstOccurrence(dd, "referal").Trim();
                }
            }

            return model;
        }

        private static string ReplaceFirstOccurrence(string x, string searchableString)
        {
            // Removes the first match anywhere in the string; callers check StartsWith first, so
            // that match is always the leading keyword.
            int i = x.IndexOf(searchableString);
            x = i >= 0 ? x.Remove(i, searchableString.Length) : x;
            return x;
        }
    }
}
