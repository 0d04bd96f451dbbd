/*
 * Serves a shared, lazily built table of the 128 ASCII codes 0x00 through 0x7F, each entry pairing
 * a hex label, the decimal value, a short name and a description. Instance hands out one
 * process-wide CommonData object, and the ListChar getter fills its list the first time it is
 * read, choosing Chinese or English descriptions from the current UI culture. Both fill methods go
 * through addCharData, which appends in call order, so each entry's list index equals its code.
 * Only the control characters, space and DEL have descriptions; printable characters get an empty
 * one.
 */
using Dornerix.MiraLin.Model;
using System.Collections.Generic;

namespace QuabeRex.Models
{
    /// <summary>
    /// The only data this holder keeps is the character table behind ListChar.
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// Holds the single instance and stays null until the first Instance call.
        /// </summary>
        static CommonData commonData;
        /// <summary>
        /// Creates the object on the first call and returns that same object afterwards, so the
        /// list filled through ListChar is shared by every caller.
        /// </summary>
        public static CommonData Instance()
        {
            if (commonData == null)
            {
                commonData = new CommonData();
            }
            return commonData;

        }
        /// <summary>
        /// 常用字符列表
        /// </summary>
        public List<CharListModel> ListChar
        {
            get
            {
                // An empty list is the only trigger for filling, so the table is built once per
                // instance. A later change of UI culture does not rebuild it, while a caller that
                // clears the returned list causes a refill on the next read.
                if (listChar.Count == 0)
                {
                    // Culture names are compared exactly, so only "en-US" selects English; "en-GB"
                    // or a plain "en" falls to the default branch.
                    switch (System.Globalization.CultureInfo.CurrentUICulture.Name)
                    {
                        // zh-CN and the default branch both use the Chinese descriptions, so
                        // Chinese is what any unlisted culture gets.
                        case "zh-CN":
                            initCharList();
                            break;
                        case "en-US":
                            initCharListEn();
                            break;
                        default:
                            initCharList();
                            break;
                    }
                }
                // Returns the field itself, not a copy, so changes a caller makes to the list
                // persist for all later readers.
                return listChar;
            }
        }
        /// <summary>
        /// Backing list that starts empty; both fill methods append to it.
        /// </summary>
        List<CharListModel> listChar = new List<CharListModel>();

        /// <summary>
        /// Appends 128 entries in ascending code order. Calling it on a list that is not empty
        /// would add a second set, which ListChar prevents by checking Count first.
        /// </summary>
        private void initCharList()
        {
            // Codes 0 through 31 are the control characters, and each gets its mnemonic as the
            // name and a Chinese description.
            addCharData("0x00", 0, "NUL", "空字符（Null）");
            addCharData("0x01", 1, "SOH", "标题开始");
            addCharData("0x02", 2, "STX", "本文开始");
            addCharData("0x03", 3, "ETX", "本文结束");
            addCharData("0x04", 4, "EOT", "传输结束");
            addCharData("0x05", 5, "ENQ", "请求");
            addCharData("0x06", 6, "ACK", "确认回应");
            addCharData("0x07", 7, "BEL", "响铃");
            addCharData("0x08", 8, "BS", "退格");
            addCharData("0x09", 9, "HT", "水平定位符号");
            addCharData("0x0A", 10, "LF", "换行键");
            addCharData("0x0B", 11, "VT", "垂直定位符号");
            addCharData("0x0C", 12, "FF", "换页键");
            addCharData("0x0D", 13, "CR", "归位键");
            addCharData("0x0E", 14, "SO", "取消变换（Shift out)");
            addCharData("0x0F", 15, "SI", "启用变换（Shift in)");
            addCharData("0x10", 16, "DLE", "跳出数据通讯");
            addCharData("0x11", 17, "DC1", "设备控制一（XON 启用软件速度控制）");
            addCharData("0x12", 18, "DC2", "设备控制二");
            addCharData("0x13", 19, "DC3", "设备控制三（XOFF 停用软件速度控制）");
            addCharData("0x14", 20, "DC4", "设备控制四");
            addCharData("0x15", 21, "NAK", "确认失败回应");
            addCharData("0x16", 22, "SYN", "同步用暂停");
            addCharData("0x17", 23, "ETB", "区块传输结束");
            addCharData("0x18", 24, "CAN", "取消（CAN）");
            addCharData("0x19", 25, "EM", "连接介质中断");
            addCharData("0x1A", 26, "SUB", "替换");
            addCharData("0x1B", 27, "ESC", "跳出");
            addCharData("0x1C", 28, "FS", "文件分割符");
            addCharData("0x1D", 29, "GS", "组群分隔符");
            addCharData("0x1E", 30, "RS", "记录分隔符");
            addCharData("0x1F", 31, "US", "单元分隔符");
            // Space gets the placeholder name "<SPACE>" rather than the bare character, so its
            // name column has a visible label.
            addCharData("0x20", 32, "<SPACE>", "<空格>");
            // Codes 33 through 126 are printable, so the name is the character itself and the
            // description is empty.
            addCharData("0x21", 33, "!", "");
            // The double quote here and the backslash at 0x5C are escaped in the C# literals, but
            // their stored names are the single characters " and \.
            addCharData("0x22", 34, "\"", "");
            addCharData("0x23", 35, "#", "");
            addCharData("0x24", 36, "$", "");
            addCharData("0x25", 37, "%", "");
            addCharData("0x26", 38, "&", "");
            addCharData("0x27", 39, "'", "");
            addCharData("0x28", 40, "(", "");
            addCharData("0x29", 41, ")", "");
            addCharData("0x2A", 42, "*", "");
            addCharData("0x2B", 43, "+", "");
            addCharData("0x2C", 44, ",", "");
            addCharData("0x2D", 45, "-", "");
            addCharData("0x2E", 46, ".", "");
            addCharData("0x2F", 47, "/", "");
            addCharData("0x30", 48, "0", "");
            addCharData("0x31", 49, "1", "");
            addCharData("0x32", 50, "2", "");
            addCharData("0x33", 51, "3", "");
            addCharData("0x34", 52, "4", "");
            addCharData("0x35", 53, "5", "");
            addCharData("0x36", 54, "6", "");
            addCharData("0x37", 55, "7", "");
            addCharData("0x38", 56, "8", "");
            addCharData("0x39", 57, "9", "");
            addCharData("0x3A", 58, ":", "");
            addCharData("0x3B", 59, ";", "");
            addCharData("0x3C", 60, "<", "");
            addCharData("0x3D", 61, "=", "");
            addCharData("0x3E", 62, ">", "");
            addCharData("0x3F", 63, "?", "");
            addCharData("0x40", 64, "@", "");
            addCharData("0x41", 65, "A", "");
            addCharData("0x42", 66, "B", "");
            addCharData("0x43", 67, "C", "");
            addCharData("0x44", 68, "D", "");
            addCharData("0x45", 69, "E", "");
            addCharData("0x46", 70, "F", "");
            addCharData("0x47", 71, "G", "");
            addCharData("0x48", 72, "H", "");
            addCharData("0x49", 73, "I", "");
            addCharData("0x4A", 74, "J", "");
            addCharData("0x4B", 75, "K", "");
            addCharData("0x4C", 76, "L", "");
            addCharData("0x4D", 77, "M", "");
            addCharData("0x4E", 78, "N", "");
            addCharData("0x4F", 79, "O", "");
            addCharData("0x50", 80, "P", "");
            addCharData("0x51", 81, "Q", "");
            addCharData("0x52", 82, "R", "");
            addCharData("0x53", 83, "S", "");
            addCharData("0x54", 84, "T", "");
            addCharData("0x55", 85, "U", "");
            addCharData("0x56", 86, "V", "");
            addCharData("0x57", 87, "W", "");
            addCharData("0x58", 88, "X", "");
            addCharData("0x59", 89, "Y", "");
            addCharData("0x5A", 90, "Z", "");
            addCharData("0x5B", 91, "[", "");
            addCharData("0x5C", 92, "\\", "");
            addCharData("0x5D", 93, "]", "");
            addCharData("0x5E", 94, "^", "");
            addCharData("0x5F", 95, "_", "");
            addCharData("0x60", 96, "`", "");
            addCharData("0x61", 97, "a", "");
            addCharData("0x62", 98, "b", "");
            addCharData("0x63", 99, "c", "");
            addCharData("0x64", 100, "d", "");
            addCharData("0x65", 101, "e", "");
            addCharData("0x66", 102, "f", "");
            addCharData("0x67", 103, "g", "");
            addCharData("0x68", 104, "h", "");
            addCharData("0x69", 105, "i", "");
            addCharData("0x6A", 106, "j", "");
            addCharData("0x6B", 107, "k", "");
            addCharData("0x6C", 108, "l", "");
            addCharData("0x6D", 109, "m", "");
            addCharData("0x6E", 110, "n", "");
            addCharData("0x6F", 111, "o", "");
            addCharData("0x70", 112, "p", "");
            addCharData("0x71", 113, "q", "");
            addCharData("0x72", 114, "r", "");
            addCharData("0x73", 115, "s", "");
            addCharData("0x74", 116, "t", "");
            addCharData("0x75", 117, "u", "");
            addCharData("0x76", 118, "v", "");
            addCharData("0x77", 119, "w", "");
            addCharData("0x78", 120, "x", "");
            addCharData("0x79", 121, "y", "");
            addCharData("0x7A", 122, "z", "");
            addCharData("0x7B", 123, "{", "");
            addCharData("0x7C", 124, "|", "");
            addCharData("0x7D", 125, "}", "");
            addCharData("0x7E", 126, "~", "");
            // DEL, code 127, is the last entry and again has a mnemonic name and a description.
            // After it the list holds indexes 0 through 127.
            addCharData("0x7F", 127, "DEL", "删除");
        }
        /// <summary>
        /// Matches initCharList entry for entry, with the same hex labels, values and names; only
        /// the descriptions differ, and they are in English.
        /// </summary>
        private void initCharListEn()
        {
            // Control characters 0 through 31 carry English descriptions in this list.
            addCharData("0x00", 0, "NUL", "Null");
            addCharData("0x01", 1, "SOH", "Start of Heading");
            addCharData("0x02", 2, "STX", "Start of Text");
            addCharData("0x03", 3, "ETX", "End of Text");
            addCharData("0x04", 4, "EOT", "End of Transmission");
            addCharData("0x05", 5, "ENQ", "Enquiry");
            addCharData("0x06", 6, "ACK", "Acknowlegde");
            addCharData("0x07", 7, "BEL", "Bell");
            addCharData("0x08", 8, "BS", "Backspace");
            addCharData("0x09", 9, "HT", "Horizontal Tab");
            addCharData("0x0A", 10, "LF", "Linefeed");
            addCharData("0x0B", 11, "VT", "Vertical Tab");
            addCharData("0x0C", 12, "FF", "Formfeed");
            addCharData("0x0D", 13, "CR", "Carriage Return");
            addCharData("0x0E", 14, "SO", "Shift out");
            addCharData("0x0F", 15, "SI", "Shift in");
            addCharData("0x10", 16, "DLE", "Data Link Escape");
            addCharData("0x11", 17, "DC1", "Device Control 1");
            addCharData("0x12", 18, "DC2", "Device Control 2");
            addCharData("0x13", 19, "DC3", "Device Control 3");
            addCharData("0x14", 20, "DC4", "Device Control 4");
            addCharData("0x15", 21, "NAK", "Negative Acknowledge");
            addCharData("0x16", 22, "SYN", "Synchonous Idle");
            addCharData("0x17", 23, "ETB", "End Transmission Block");
            addCharData("0x18", 24, "CAN", "Cancel");
            addCharData("0x19", 25, "EM", "End of Medium");
            addCharData("0x1A", 26, "SUB", "Substitute");
            addCharData("0x1B", 27, "ESC", "Escape");
            addCharData("0x1C", 28, "FS", "File Separator");
            addCharData("0x1D", 29, "GS", "Group Separator");
            addCharData("0x1E", 30, "RS", "Record Separator");
            addCharData("0x1F", 31, "US", "Unit Separator");
            // Space keeps the "<SPACE>" name and has "SPACE" as its description, where the Chinese
            // list uses "<空格>".
            addCharData("0x20", 32, "<SPACE>", "SPACE");
            // From here through code 126 the descriptions are empty again, as in the Chinese list.
            addCharData("0x21", 33, "!", "");
            addCharData("0x22", 34, "\"", "");
            addCharData("0x23", 35, "#", "");
            addCharData("0x24", 36, "$", "");
            addCharData("0x25", 37, "%", "");
            addCharData("0x26", 38, "&", "");
            addCharData("0x27", 39, "'", "");
            addCharData("0x28", 40, "(", "");
            addCharData("0x29", 41, ")", "");
            addCharData("0x2A", 42, "*", "");
            addCharData("0x2B", 43, "+", "");
            addCharData("0x2C", 44, ",", "");
            addCharData("0x2D", 45, "-", "");
            addCharData("0x2E", 46, ".", "");
            addCharData("0x2F", 47, "/", "");
            addCharData("0x30", 48, "0", "");
            addCharData("0x31", 49, "1", "");
            addCharData("0x32", 50, "2", "");
            addCharData("0x33", 51, "3", "");
            addCharData("0x34", 52, "4", "");
            addCharData("0x35", 53, "5", "");
            addCharData("0x36", 54, "6", "");
            addCharData("0x37", 55, "7", "");
            addCharData("0x38", 56, "8", "");
            addCharData("0x39", 57, "9", "");
            addCharData("0x3A", 58, ":", "");
            addCharData("0x3B", 59, ";", "");
            addCharData("0x3C", 60, "<", "");
            addCharData("0x3D", 61, "=", "");
            addCharData("0x3E", 62, ">", "");
            addCharData("0x3F", 63, "?", "");
            addCharData("0x40", 64, "@", "");
            addCharData("0x41", 65, "A", "");
            addCharData("0x42", 66, "B", "");
            addCharData("0x43", 67, "C", "");
            addCharData("0x44", 68, "D", "");
            addCharData("0x45", 69, "E", "");
            addCharData("0x46", 70, "F", "");
            addCharData("0x47", 71, "G", "");
            addCharData("0x48", 72, "H", "");
            addCharData("0x49", 73, "I", "");
            addCharData("0x4A", 74, "J", "");
            addCharData("0x4B", 75, "K", "");
            addCharData("0x4C", 76, "L", "");
            addCharData("0x4D", 77, "M", "");
            addCharData("0x4E", 78, "N", "");
            addCharData("0x4F", 79, "O", "");
            addCharData("0x50", 80, "P", "");
            addCharData("0x51", 81, "Q", "");
            addCharData("0x52", 82, "R", "");
            addCharData("0x53", 83, "S", "");
            addCharData("0x54", 84, "T", "");
            addCharData("0x55", 85, "U", "");
            addCharData("0x56", 86, "V", "");
            addCharData("0x57", 87, "W", "");
            addCharData("0x58", 88, "X", "");
            addCharData("0x59", 89, "Y", "");
            addCharData("0x5A", 90, "Z", "");
            addCharData("0x5B", 91, "[", "");
            addCharData("0x5C", 92, "\\", "");
            addCharData("0x5D", 93, "]", "");
            addCharData("0x5E", 94, "^", "");
            addCharData("0x5F", 95, "_", "");
            addCharData("0x60", 96, "`", "");
            addCharData("0x61", 97, "a", "");
            addCharData("0x62", 98, "b", "");
            addCharData("0x63", 99, "c", "");
            addCharData("0x64", 100, "d", "");
            addCharData("0x65", 101, "e", "");
            addCharData("0x66", 102, "f", "");
            addCharData("0x67", 103, "g", "");
            addCharData("0x68", 104, "h", "");
            addCharData("0x69", 105, "i", "");
            addCharData("0x6A", 106, "j", "");
            addCharData("0x6B", 107, "k", "");
            addCharData("0x6C", 108, "l", "");
            addCharData("0x6D", 109, "m", "");
            addCharData("0x6E", 110, "n", "");
            addCharData("0x6F", 111, "o", "");
            addCharData("0x70", 112, "p", "");
            addCharData("0x71", 113, "q", "");
            addCharData("0x72", 114, "r", "");
            addCharData("0x73", 115, "s", "");
            addCharData("0x74", 116, "t", "");
            addCharData("0x75", 117, "u", "");
            addCharData("0x76", 118, "v", "");
            addCharData("0x77", 119, "w", "");
            addCharData("0x78", 120, "x", "");
            addCharData("0x79", 121, "y", "");
            addCharData("0x7A", 122, "z", "");
            addCharData("0x7B", 123, "{", "");
            addCharData("0x7C", 124, "|", "");
            addCharData("0x7D", 125, "}", "");
            addCharData("0x7E", 126, "~", "");
            // Final entry, which leaves 128 items in the list and keeps the index equal to the
            // code.
            addCharData("0x7F", 127, "DEL", "Delete");
        }
        /// <summary>
        /// Builds one CharListModel from the four values and appends it. The hex label and decimal
        /// value are passed separately and never checked against each other, so each call must keep
        /// them consistent, as in "0x41" with 65.
        /// </summary>
        private  void addCharData(string hexadecimal, int decimalSystem, string charName, string describe)
        {
            CharListModel charModel = new CharListModel();
            charModel.hexadecimal = hexadecimal;
            charModel.decimalSystem = decimalSystem;
            charModel.charName = charName;
            charModel.describe = describe;
            // Appending rather than inserting at the code's position is why call order alone
            // decides each entry's index.
            listChar.Add(charModel);
        }
    }
}
