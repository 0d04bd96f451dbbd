/*
 * Describes one row of a character table, with ToString joining its hex, decimal, character and
 * description fields into one labelled line.
 */
namespace QuabeRex.Models
{
    public class CharListModel
    {
        public int ID
        {
            get;
            set;
        }
        public string hexadecimal { get; set; }
        public int decimalSystem { get; set; }
        public string charName { get; set; }
        public string describe { get; set; }
        /// <summary>
        /// ID is not included in the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("十六进制:{0},十进制:{1},字符:{2},描述:{3}", hexadecimal, decimalSystem, charName, describe);
        }
    }
}
