// Replacement for the ArabicSupport plug-in: joins Arabic letters for a text that does not shape them.
using System.Linq;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        const string letters = "ءآأؤإئابةتثجحخدذرزسشصضطظعغفقكلمنهوىي";
        // Forms of each letter in Presentation Forms-B, laid out from U+FE80 in the order above:
        // isolated, final, then initial and medial for the letters that join on both sides.
        const string formCounts = "122224242444442222444444444444444224";

        /// <summary>
        /// Gives each letter its isolated, initial, medial or final form and reverses the text, so it
        /// reads right to left when drawn left to right. Text with no Arabic letter comes back unchanged.
        /// </summary>
        public static string Fix(string text)
        {
            if (!text.Any(c => letters.Contains(c)))
                return text;
            var shaped = new char[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                int letter = letters.IndexOf(text[i]);
                if (letter < 0)
                {
                    shaped[i] = text[i];
                    continue;
                }
                bool joinsPrevious = i > 0 && Forms(text[i - 1]) == 4;
                bool joinsNext = Forms(text[i]) == 4 && i + 1 < text.Length && Forms(text[i + 1]) > 1;
                int form = joinsPrevious ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                shaped[i] = (char)(0xFE80 + formCounts.Take(letter).Sum(c => c - '0') + (Forms(text[i]) == 1 ? 0 : form));
            }
            return new string(shaped.Reverse().ToArray());
        }

        static int Forms(char c)
        {
            int i = letters.IndexOf(c);
            return i < 0 ? 0 : formCounts[i] - '0';
        }
    }
}
