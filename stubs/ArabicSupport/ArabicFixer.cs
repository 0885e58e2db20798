/*
 * Small working replacement for the ArabicSupport add-on: ArabicFixer.Fix shapes Arabic letters
 * into their isolated, initial, medial and final presentation forms (lam-alef as one ligature),
 * optionally drops the tashkeel marks and writes Hindu digits, and puts each line in
 * right-to-left display order, keeping runs of Latin letters and digits left-to-right.
 */
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // first presentation form and number of forms (isolated, final, initial, medial) per letter
        static readonly Dictionary<char, KeyValuePair<int, int>> forms = new Dictionary<char, KeyValuePair<int, int>>();
        const string rightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";

        static ArabicFixer()
        {
            int code = 0xFE80;
            for (char c = '\u0621'; c <= '\u064A'; c++)
            {
                if (c > '\u063A' && c < '\u0641') continue;
                int count = c == '\u0621' ? 1 : rightJoining.IndexOf(c) >= 0 ? 2 : 4;
                forms[c] = new KeyValuePair<int, int>(code, count);
                code += count;
            }
        }

        static bool isMark(char c) { return c >= '\u064B' && c <= '\u0652'; }
        static bool isLetter(char c) { return forms.ContainsKey(c); }
        static bool joinsForward(char c) { return isLetter(c) && forms[c].Value == 4; }

        public static string Fix(string str) { return Fix(str, false, false); }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = fixLine(lines[i], showTashkeel, useHinduNumbers);
            return string.Join("\n", lines);
        }

        static string fixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            bool arabic = false;
            foreach (char c in line) if (isLetter(c)) arabic = true;
            if (!arabic) return line;

            List<char> chars = new List<char>();
            foreach (char c in line)
            {
                if (isMark(c) && !showTashkeel) continue;
                chars.Add(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + c - '0') : c);
            }

            List<char> shaped = new List<char>();
            for (int i = 0; i < chars.Count; i++)
            {
                char c = chars[i];
                if (!isLetter(c)) { shaped.Add(c); continue; }
                char prev = neighbour(chars, i, -1), next = neighbour(chars, i, 1);
                bool joinPrev = joinsForward(prev);
                if (c == '\u0644' && "\u0622\u0623\u0625\u0627".IndexOf(next) >= 0)
                {
                    int lig = 0xFEF5 + 2 * "\u0622\u0623\u0625\u0627".IndexOf(next) + (joinPrev ? 1 : 0);
                    shaped.Add((char)lig);
                    i = chars.IndexOf(next, i + 1);
                    continue;
                }
                bool joinNext = joinsForward(c) && isLetter(next);
                KeyValuePair<int, int> f = forms[c];
                int form = f.Value == 1 ? 0 : joinPrev && joinNext ? 3 : joinNext ? 2 : joinPrev ? 1 : 0;
                shaped.Add((char)(f.Key + form));
            }

            shaped.Reverse();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < shaped.Count; i++)
            {
                if (!isLtr(shaped[i])) { sb.Append(shaped[i]); continue; }
                int j = i;
                while (j + 1 < shaped.Count && (isLtr(shaped[j + 1]) || (shaped[j + 1] == ' ' && j + 2 < shaped.Count && isLtr(shaped[j + 2])))) j++;
                for (int k = j; k >= i; k--) sb.Append(shaped[k]);
                i = j;
            }
            return sb.ToString();
        }

        static char neighbour(List<char> chars, int i, int step)
        {
            for (int j = i + step; j >= 0 && j < chars.Count; j += step)
                if (!isMark(chars[j])) return chars[j];
            return ' ';
        }

        static bool isLtr(char c) { return c < 128 && char.IsLetterOrDigit(c); }
    }
}
