/*
 * Numbers 0-9999 as Chinese numerals, as the seven-day panel writes its days: 1 -> 一,
 * 10 -> 十, 12 -> 十二, 20 -> 二十, 105 -> 一百零五.
 */
using System.Text;

namespace Game.Util
{
    /// <summary>
    /// Walks the decimal digits from the most significant, writing each nonzero digit and then its
    /// place unit. A run of zeros becomes a single 零, written only when a nonzero digit follows, so
    /// trailing zeros vanish.
    /// </summary>
    public static class NumberConverter
    {
        private static readonly string[] Digits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        private static readonly string[] Units = { "", "十", "百", "千" };

        public static string ArabicToChinese(int number)
        {
            if (number < 10)
            {
                return Digits[number];
            }
            StringBuilder builder = new StringBuilder();
            string text = number.ToString();
            bool zero = false;
            for (int i = 0; i < text.Length; i++)
            {
                int digit = text[i] - '0';
                // The digit's power of ten: for 105, i = 0 gives unit 2 (百).
                int unit = text.Length - 1 - i;
                if (digit == 0)
                {
                    // For 105: 1 gives 一百, 0 sets the flag, and 5 writes 零 and then 五 with the
                    // empty unit. For 2000 the flag is never used, which gives 二千.
                    zero = true;
                    continue;
                }
                if (zero)
                {
                    builder.Append(Digits[0]);
                    zero = false;
                }
                // 十 alone for 10-19 (十二, not 一十二)
                if (!(digit == 1 && unit == 1 && i == 0))
                {
                    builder.Append(Digits[digit]);
                }
                builder.Append(Units[unit]);
            }
            return builder.ToString();
        }
    }
}
