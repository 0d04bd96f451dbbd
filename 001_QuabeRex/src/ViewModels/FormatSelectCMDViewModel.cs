/*
 * Builds the list of data-formatting command codes shown in a selection window, each entry holding
 * a two-character code, a short function name and a longer help text. It also exposes a row
 * command that accepts the dialog. The constructor reads the current UI culture and fills the list
 * once, in Chinese or English. The window-taking constructor runs that first and then stores the
 * window so the command can close it. Both text sets add the same 25 codes in the same order, so a
 * code sits at the same position whichever language is loaded. Running DataGridEditCommand on a
 * non-null row sets the window's DialogResult to true.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuabeRex.Models;
using QuabeRex.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// Derives from ObservableObject, but none of its own properties raise change notifications.
    /// The list is therefore filled in the constructor, before any binding reads it.
    /// </summary>
    class FormatSelectCMDViewModel : ObservableObject
    {
        /// <summary>
        /// Backing list shared by initData and initDataEN. Each of them clears it first, so calling
        /// either again replaces the entries instead of appending a second set.
        /// </summary>
        private List<FormatCMDModel> listFormatCMD = new List<FormatCMDModel>();

        /// <summary>
        /// Holds whatever is assigned through SelectFormatCMD; nothing in this class assigns it.
        /// </summary>
        private FormatCMDModel selectFormatCMD;

        /// <summary>
        /// Created on the first read of DataGridEditCommand and reused on every later read.
        /// </summary>
        private RelayCommand<FormatCMDModel> dataGridEditCommand;

        /// <summary>
        /// Assigned only by the window-taking constructor; DataGridEdit uses it to end the dialog.
        /// </summary>
        private FormatSelectCMDWindow formatSelectCMDWindow;

        /// <summary>
        /// A plain List with a plain setter, so replacing it or adding items later raises no
        /// notification. A bound view keeps showing the content it read first.
        /// </summary>
        public List<FormatCMDModel> ListFormatCMD { get => listFormatCMD; set => listFormatCMD = value; }
        /// <summary>
        /// Setting this in code raises no PropertyChanged, so a bound view is not told of the
        /// change.
        /// </summary>
        public FormatCMDModel SelectFormatCMD { get => selectFormatCMD; set => selectFormatCMD = value; }

        public FormatSelectCMDViewModel()
        {
            // Matches the full culture name exactly. Only en-US loads English; en-GB, plain en or
            // any other name falls to default and loads the Chinese text, the same as zh-CN.
            switch (System.Globalization.CultureInfo.CurrentUICulture.Name)
            {
                case "zh-CN":
                    {
                        initData();
                    }
                    break;

                case "en-US":
                    {
                        initDataEN();
                    }
                    break;

                default:
                    {
                        initData();
                    }
                    break;
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the list is already filled when the window
        /// reference is stored.
        /// </summary>
        public FormatSelectCMDViewModel(FormatSelectCMDWindow formatSelectCMDWindow) : this() 
        {
            this.formatSelectCMDWindow = formatSelectCMDWindow;
        }

        private void initData()
        {
            // Clearing first keeps a repeated call from leaving 50 entries instead of 25.
            listFormatCMD.Clear();

            // F1 to F3 are the send commands, each followed by one extra character. F1 sends
            // everything from the cursor, F2 a typed count, and F3 everything before a search
            // character.
            addCodeType("F1", "发送全部字符后，添加一个附加字符。", "从当前光标位置开始，发送所有数据字符后，添加一个附加字符。\r\n单击“要发送的附加字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要发送的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("F2", "发送当前光标位置之后指定数量的字符，并添加一个附加字符。", "从当前光标位置开始，发送最多99个字符后，添加一个附加字符。\r\n单击“发送字符数量”文本框，输入要发送的字符数(最多至99)。\r\n单击“要发送的附加字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要发送的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("F3", "搜索一个指定字符，仅发送该字符前的所有字符（不包括它），然后添加一个附加字符。", "搜索一个指定字符，发送该字符前的所有字符（不包括它），并添加一个附加字符。搜索动作从当前光标位置开始，并让光标指向特定字符。\r\n单击“搜索字符”文本框，然后从键盘输入你想要指定的字母或数字或标点。\r\n单击“要发送的附加字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要发送的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            // E9 removes a count of characters from the end of the data. It is added before F4, so
            // the list follows call order rather than code order.
            addCodeType("E9", "删除末尾若干个字符", "指定一个数量（最多至99），从数据末尾删除该数量的字符。光标移至最后一个成功发送的字符的右侧。\r\n单击“末尾删除字符数量”文本框，输入要删除的字符数(最多至99)。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            // F4 repeats one chosen character a count of times and leaves the cursor where it was.
            addCodeType("F4", "在当前光标位置之后发送指定字符多次", "在当前光标位置之后发送指定字符多次（最多至99），将光标停留在当前位置。\r\n单击“发送字符”文本框，然后从键盘输入你想要指定的字母或数字或标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n单击“发送次数”文本框，输入要发送的次数(最多至99)。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            // B3 and B4 ask for no input in their help text; they insert the symbology name or the
            // length of the read barcode.
            addCodeType("B3", "插入所读取条码的码制", "在输出数据中插入所读取条码的码制名称，不移动光标。\r\n如果输出消息中没有足够的空间容纳所插入的码制名称，则中断该指令。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("B4", "插入所读取条码的长度", "在输出数据中，以数字字符串形式插入所读取条码的码制长度，不移动光标。\r\n长度将以十进制整数格式表示，只报告有效数字(没有前置零)。如果输出消息中没有足够的空间容纳插入的码制长度，则该格式将中止。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            // F5, F6, F7 and EA only move the cursor: right or left by a count, or to the start or
            // the end of the data.
            addCodeType("F5", "向右移动光标", "从当前光标位置向右移动光标(最多移动99个字符)。\r\n单击“向右移动字符数”文本框并输入数字(最多至99)。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("F6", "向左移动光标", "从当前光标位置向左移动光标(最多移动99个字符)。\r\n单击“向左移动字符数”文本框并输入数字(最多至99)。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("F7", "将光标移至数据开头", "将光标移至数据首字符的左侧。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("EA", "将光标移至数据末尾", "将光标移至数据末尾字符的右侧。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。");

            // F8 and F9 search right or left for one character. B0 and B1 below do the same for a
            // string whose length the text bounds as 0000 to 9999.
            addCodeType("F8", "向右搜索指定字符", "从当前光标位置开始，从左向右搜索指定字符，并将光标移至该字符的左侧。\r\n单击“搜索字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("F9", "向左搜索指定字符", "从当前光标位置开始，从右向左搜索指定字符，并将光标移至该字符的左侧。\r\n单击“搜索字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("B0", "向右搜索指定字符串", "从当前光标位置开始，从左向右搜索指定字符串，光标移动到该字符串的左侧。\r\n单击“搜索字符串”文本框，然后从键盘上键入一串字符，如字母，数字，标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n字符串的长度应该在0000 - 9999之间。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("B1", "向左搜索指定字符串", "从当前光标位置开始，从右向左搜索指定字符串，光标移动到该字符串的左侧。\r\n单击“搜索字符串”文本框，然后从键盘上键入一串字符，如字母，数字，标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n字符串的长度应该在0000 - 9999之间。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            // E6 and E7 stop at the first character that differs from the given one. The embedded
            // example sets the search character to 0, so in 0000123abc the cursor lands left of
            // the 1.
            addCodeType("E6", "向右搜索不匹配字符", "从当前光标位置开始，从左向右搜索首个出现的，与指定字符不匹配的字符，光标移动到该不匹配字符的左侧。\r\n例如，在“0000123abc”中，欲将光标移至首个非0字符的左侧，可在E6指令下将“搜索字符”定为“0”。\r\n单击“搜索字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("E7", "向左搜索不匹配字符", "从当前光标位置开始，从右向左搜索首个出现的，与指定字符不匹配的字符，光标移动到该不匹配字符的左侧。\r\n例如，在“123abc0000”中，当光标已指向最后一个0时，从右向左欲将光标移至首个非0字符的左侧，可在E7指令下将“搜索字符”定为“0”。\r\n单击“搜索字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要指定的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            // FB and FC form a pair: FB starts removing up to 15 chosen characters and FC ends it.
            addCodeType("FB", "删除指定字符", "从当前光标位置右侧开始，查找并删除多个特定字符（最多可达15个不同字符），光标的移动由其他命令决定。遇到FC指令时，FB指令失效。\r\n单击“删除字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要删除的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("FC", "取消删除指定字符", "取消FB的删除功能。");

            // E4 and E5 pair the same way. E4 takes up to 15 find/replace pairs typed as
            // alternating characters, so the first and second characters form one pair, the third
            // and fourth the next, and so on.
            addCodeType("E4", "替换指定字符", "用其他指定字符，替换所扫条码中的指定字符，最多查找替换15组字符。遇到E5指令时，E4指令失效。\r\n单击“查找/替换的字符组”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要查找/替换的控制字符，字母，数字，标点。\r\n第一个输入的字符为第一组待查找字符，第二个输入的字符为第一组指定替换字符；第三个输入的字符为第二组待查找字符，第四个输入的字符为第二组指定替换字符；两两一组，至多15组。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("E5", "取消替换指定字符", "取消E4的替换功能。");

            // EC and ED act as guards. The commands after them run only when the character at the
            // cursor is a digit (EC) or is not a digit (ED).
            addCodeType("EC", "数字字符判断检查", "检查当前光标位置指向的字符是否为数字，如果是数字，则正常执行EC后的数据格式化指令；如果不是数字字符，则之后数据格式化指令失效。");

            addCodeType("ED", "非数字字符判断检查", "检查当前光标位置指向的字符是否为非数字，如果是非数字字符，则正常执行ED后的数据格式化指令；如果是数字字符，则之后数据格式化指令失效。");

            // FE compares the cursor character with a given character and B2 compares the data at
            // the cursor with a string; each moves the cursor only on a match.
            addCodeType("FE", "当前光标位置字符比较", "比较当前光标指向的字符与指定字符，相同则向右移动一位光标。\r\n单击“比较字符”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要比较的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

            addCodeType("B2", "当前光标位置字符串比较", "比较当前光标指向的字符与指定字符串，相同则将光标移至字符串尾。字符串长度上限为9999。\r\n单击“比较字符串”文本框，然后从键盘上键入字母，数字，标点。您也可以单击“字符选择框”按钮，选择要比较的控制字符，字母，数字，标点。\r\n(您也可以在“格式化指令”文本框中键入指令，但必须使用正确的语法。)");

        }

        /// <summary>
        /// Adds the same 25 codes in the same order as initData, with English names and help texts.
        /// The two sets are separate literals, so a row keeps its position across languages only
        /// while both call sequences stay in step.
        /// </summary>
        private void initDataEN()
        {
            // Cleared for the same reason as in initData.
            listFormatCMD.Clear();
            // English names are worded independently of the Chinese ones; only the code string is
            // shared between the two sets.
            addCodeType("F1", "Send all characters followed by an additional character.", "Send all data characters followed by an additional character，starting from the current cursor position.\r\nClick on the Control Chars button to select the control character you want to send.\r\n(You may also type a control character in the text box, but you must use the correct syntax.)\r\nOr click in the Character to Send text box and type a letter or number from your keyboard.");
            addCodeType("F2", "Send up to 99 characters followed by an additional character.", "Send up to 99 characters followed by an additional character，starting from the current cursor position.Click in the Number of Characters to Send text box and enter the number of characters to send (up to 99).\r\nClick in the Character to Send text box, then click on the Control Chars buttonto select the control character you want to send. (You may also type a controlcharacter in the text box, but you must use the correct syntax.)\r\nOr click in the Character to Send text box and type a letter or number fromyour keyboard.");
            addCodeType("F3", "Send data up to, but don’t include,a search character. Follow with an additional character.", "Send up to，but don't include,a search character，and follow it with an additional character. Start from the current cursor positionand leave the cursor pointing to the search character.\r\nClick in the Character to Search For text box, then click on the Control Chars button to select the character you want to search for.\r\n0r click in the Character to Search For text box and type a letter or number fromyour keyboard.\r\nclick in the Character to Send text box,then click on the Control Chars buttonto select the character you want to send.\r\nOr click in the Character to Send text box and type a letter or number fromyour keyboard.");
            addCodeType("E9", "Send all data up to, but do not include,a number of characters at the end of the data string.", "Send up to，but do not include,a number of characters at the end of a data string starting from the current cursor position.\r\nClick in the Number of End Characters To Cut 0ff text box and enter the numberof characters (up to 99) you want cut off from the end of a data string.");
            addCodeType("F4", "Send a character up to 99 times.", "Send a character up to 99 times, leaving the cursor in the current position.Click in the Character to Send text box, then click on the Control Chars button to select the character you want to send. (You may also type a control characterin the text box, but you must use the correct syntax. )\r\nOr click in the Character to Send text box and type a letter or number from your keyboard.\r\nClick in the Number of Times to Send text box and enter the number of times to send this character (up to 99) .");
            addCodeType("B3", "Insert the symbology name of the barcode.", "Insert the symbology name of the barcode in the primary or auxiliary output message. \r\nThe cursor is not moved.The format is aborted if there is not enough room in the output message for the inserted symbology name.");
            addCodeType("B4", "Insert the barcode length as a numeric string.", "Insert the barcode length as a numerio string in the primary or auxiliary output message.\r\nThecursor is not moved. The length will be expressed in decimal integer format, and will be variablelength,only reporting the significant digits (no leading zeroes).\r\nThe format is aborted if there isnot enough room in the output message for the inserted symbology name.");
            addCodeType("F5", "Move cursor forward from 0 to 99 characters.", "Move the cursor forward (up to 99 characters) from the current cursor position.\r\nclick in the Number of Characters to Move Cursor Forward text box and enter the number of characters you want to move the cursor forward (up to 99).");
            addCodeType("F6", "Move cursor backward from 0 to 99 characters.", "Move the cursor backward (up to 99 characters) from the current cursor position.\r\nclick in the Number of Characters to Move Cursor Back text box and enter the number of characters you want to move the cursor back (up to 99).");
            addCodeType("F7", "Move the cursor to the beginning of the data string.", "Move the cursor to the beginning of the data string.");
            addCodeType("EA", "Move the cursor to the end of the data string.", "Move the cursor to the end of the data string.");
            addCodeType("F8", "Search forward for a character.", "Search forward for a character and leave the cursor pointing to that character.\r\nclick on the Control Chars button to select the control character you want to find.\r\n（You may also type a control character in the text box, but you must use the correct syntax. )\r\nOr click in the Character to Search Forward For text box and type a letter or number from your keyboard.");
            addCodeType("F9", "Search backward for a character.", "Search backward for a character and leave the cursor pointing to that character.click on the Control Chars button to select the control character you want to find. （You may also type a control character in the text box, but you must use the correct syntax. )\r\nOr click in the Character to Search Backward For text box and type a letter or number from your keyboard.");
            addCodeType("B0", "Search forward for matching String.", "Enter a String in the Edit Box.The Length of the String should be of Range 0000 - 9999.\r\nclick on the Control Chars button to select the character you want to search for. (You may also type a control character in the text box, but you must use the correct syntax. )\r\nOr click in the Character to Search for text box and type a letter or number from your keyboard.");
            addCodeType("B1", "Search backward for matching String.", "Enter a String in the Edit Box.The Length of the String should be of Range 0000 - 9999.\r\nclick on the Control Chars button to select the character you want to search for. (You may also type a control character in the text box, but you must use the correct syntax. )\r\nOr click in the Character to Search for text box and type a letter or number from your keyboard.");
            addCodeType("E6", "Search forward for the last instance of a user-specified character.\t", "Search forward for the last instance of a user-specified character，then increment cursor.\r\nFor example,if you're searching the string \"0000123abc\"，and you want to place the cursor on the left of the \"1\",you can type the \"0\" from your keyboard in the Character to Search For text box .\r\nclick on the Control Chars button to select the character you want to search for.(You may also type a control character in the text box, but you must use the correct syntax. )\r\nOr click in the Character to Search For text box and type a letter or number from your keyboard.");
            addCodeType("E7", "Search backward for the last instance of a user-specified character.", "Search forward for the last instance of a user-specified character，then increment cursor.\r\nFor example,if you're searching the string \"123abc0000\" backward，with the cursor starting at the last \"0\", and you want to place the cursor on the left of the \"c\",you can type the \"0\" from your keyboard in the Character to Search For text box .\r\nclick on the Control Chars button to select the character you want to search for.(You may also type a control character in the text box, but you must use the correct syntax. )\r\nOr click in the Character to Search For text box and type a letter or number from your keyboard.");
            addCodeType("FB", "Suppress up to 15 different characters.", "Suppress all occurences of up to 15 different characters, starting at the current cursor position, as the cursor is advanced By other commands. The cursor is not moved by the FB command. When the FC command is encountered, the suppress function is terminated.\r\nClick on the Control Chars button to select the control characters you want to suppress. (You may also type control characters in the text box，but you must usethe correct syntax . )\r\nOr click in the Characters to Suppress text box and type a letter or number fromyour keyboard.");
            addCodeType("FC", "Terminate the suppress command and clear all suppressed characters.", "Terminate the suppress command and clear all suppressed characters.");
            addCodeType("E4", "Replace up to 15 characters with other characters.", "Replace up to 15 characters in the data string with other characters. Replacement continues until the E5 command is encountered.\r\nclick on the Control Chars button to select the first character you want to search for. (You may also type a control character in the text box, but you must use the correct syntax.)\r\nOr click in the Characters to Search/Replace text box and type a letter or number from your keyboard.\r\nTo enter the replacement character for the character you are searching for,click on the Control Chars button again.\r\n0r click in the Characters Searcl/Replace text box and type a letter or number from your keyboard.\r\nContinue selecting characters to search for and replace，for up to 15 pair selections.");
            addCodeType("E5", "Terminate character replacement.", "Terminate character replacement.");
            addCodeType("EC", "Check for a numeric character at current position.", "Check to make sure there is a number at the current cursor position.The format is aborted if the characters are not numeric.");
            addCodeType("ED", "Check for a non-numeric character at current position.", "Check to make sure there is an alphabetic character at the current cursor position.The format is aborted if the characters are numeric.");
            addCodeType("FE", "Increment cursor if character in data string matches user-specified character.", "If the character in the cursor position is the same as a user-specified character，move the cursorforward one position.\r\nclick on the Control Chars button to select the character you want to use to trigger the cursor to move forward. (You may also type a control character in the text box,but you must use the correct syntax.)\r\nOr click in the Character to Move the Cursor Forward text box and type a letter or number from your keyboard.");
            addCodeType("B2", "Compare String in input message.", "Enter a String in the Edit Box.\r\nThe Length of the String should be of Range 0000 - 9999.\r\nClick on the Control Chars button to select the character you want to search for. (You may also type a control character in the text box, but you must use the correct syntax.)\r\nOr click in the Character to Search for text box and type a letter or number from your keyboard.");
        }


        /// <summary>
        /// Builds one entry from the three strings and appends it, so list order is call order.
        /// Duplicate codes are not checked.
        /// </summary>
        private void addCodeType(string cmd, string funcName, string remark)
        {
            FormatCMDModel formatCMDModel = new FormatCMDModel();
            formatCMDModel.cmd = cmd;
            formatCMDModel.funcName = funcName;
            formatCMDModel.remark = remark;

            listFormatCMD.Add(formatCMDModel);
        }

        /// <summary>
        /// Lazily creates the command and returns the same instance on every later read.
        /// </summary>
        public System.Windows.Input.ICommand DataGridEditCommand
        {
            get
            {
                if (dataGridEditCommand == null)
                {
                    // The generic RelayCommand hands its command parameter to DataGridEdit as a
                    // FormatCMDModel.
                    dataGridEditCommand = new RelayCommand<FormatCMDModel>(DataGridEdit);
                }
                return dataGridEditCommand;
            }
        }

        private void DataGridEdit(FormatCMDModel item)
        {
            // A null parameter, such as a command raised with no row bound, leaves the dialog
            // open.
            if (item == null)
                return;

            // The item itself is not stored here. WPF throws when DialogResult is set on a window
            // not opened with ShowDialog; on a modal window it closes it and makes ShowDialog
            // return true.
            formatSelectCMDWindow.DialogResult = true;
        }
    }
}
