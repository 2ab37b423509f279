using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TalleRex
{
    public static class Utils_t
    {
        /// <summary>
        /// Turns a name into a Link or a file name: no Vietnamese diacritics (đ, Đ give d), lower case, and each run
        /// of characters that can't stand in a URL or a file name one hyphen. "Áo sơ mi Nam" gives "ao-so-mi-nam".
        /// </summary>
        public static string ConvertToUnSign(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c == 'đ' || c == 'Đ' ? 'd' : c);
                }
            }
            return Regex.Replace(sb.ToString().ToLowerInvariant(), "[^a-z0-9._]+", "-").Trim('-');
        }

        /// <summary>
        /// Whether a file name ends in an image type. Uploads are kept in image/, which the site serves, so a page or
        /// script saved there could run; a name without an extension is no image either.
        /// </summary>
        public static bool LaFileAnh(string tenFile)
        {
            return new[] { ".jpg", ".jpeg", ".png", ".gif", ".webp", ".bmp" }.Contains(Path.GetExtension(tenFile).ToLowerInvariant());
        }
    }
}
