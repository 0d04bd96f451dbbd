/*
 * Attribute carrying metadata for a parameter: command word, name, command id, and minimum,
 * maximum and default values as strings. It also holds value and command lengths, a description,
 * and start and end version strings for X4Pro and X4 software and system. Four constructors fill
 * different subsets of these fields, and whatever a constructor leaves alone keeps its field
 * initializer.
 */
using System;

namespace Dornerix.MiraLin.Model
{
    public sealed class ParamInfoAttribute : Attribute
    {

        public string Name = "读取参数.超时时间";
        public string CommandID = "001";
        public string MinValue = "00100";
        public string MaxValue = "10000";
        public string DefaultValue = "00800";
        public int ValueLength = 5;
        public int CommandLength = 3;
        public string Description = "解码超时时间ms";
        /// <summary>
        /// Null arguments fall back to the initializer values, so a ParamInfo with minimum 0,
        /// maximum 1 and default 0 keeps Name, CommandID, both lengths and CommandWord at their
        /// initial values.
        /// </summary>
        public ParamInfoAttribute(string minV = null, string maxV = null, string defaultV = null, string desc = null)
        {
            this.MinValue = minV ?? MinValue;
            this.MaxValue = maxV ?? MaxValue;
            this.DefaultValue = defaultV ?? DefaultValue;
            this.Description = desc ?? Description;
        }

        public string X4ProSoftwareStartVersion = "";
        public string X4ProSoftwareEndVersion = "";
        public string X4ProSystemStartVersion = "";
        public string X4ProSystemEndVersion = "";

        public string X4SoftwareStartVersion = "";
        public string X4SoftwareEndVersion = "";
        public string X4SystemStartVersion = "";
        public string X4SystemEndVersion = "";
        /// <summary>
        /// Assigns all twelve arguments directly with no null fallback, so empty strings, as passed
        /// in CommunityConfig, stay empty and a null replaces the initializer.
        /// </summary>
        public ParamInfoAttribute(string minValue, string maxValue, string defaultValue, string description, 
            string x4prosoftver1, string x4prosoftver2, string x4prosysver1, string x4prosysver2, 
            string x4softver1, string x4softver2, string x4sysver1, string x4sysver2)
        {
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.DefaultValue = defaultValue;
            this.Description = description;
            this.X4ProSoftwareStartVersion = x4prosoftver1;
            this.X4ProSoftwareEndVersion = x4prosoftver2;
            this.X4ProSystemStartVersion = x4prosysver1;
            this.X4ProSystemEndVersion = x4prosysver2;
            this.X4SoftwareStartVersion = x4softver1;
            this.X4SoftwareEndVersion = x4softver2;
            this.X4SystemStartVersion = x4sysver1;
            this.X4SystemEndVersion = x4sysver2;
        }
        /// <summary>
        /// Field initializers, including this one declared after two constructors, all run before
        /// any constructor body, so every constructor starts from them.
        /// </summary>
        public string CommandWord = "SL";

        /// <summary>
        /// Sets every non-version field from its arguments, with no null fallback.
        /// </summary>
        public ParamInfoAttribute(string commandWord, string name, string commandID,
            string minValue, string maxValue, string defaultValue, int valueLength, 
            int commandLength, string description)
        {
            this.CommandWord = commandWord;
            this.Name = name;
            this.CommandID = commandID;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.DefaultValue = defaultValue;
            this.ValueLength = valueLength;
            this.CommandLength = commandLength;
            this.Description = description;
        }

        /// <summary>
        /// Overrides the initializers: the value strings and description become null and both
        /// lengths 0, leaving only the command word, name and id set.
        /// </summary>
        public ParamInfoAttribute(string commandWord, string name, string commandID)
        {
            this.CommandWord = commandWord;
            this.Name = name;
            this.CommandID = commandID;
            this.MinValue = null;
            this.MaxValue = null;
            this.DefaultValue = null;
            this.ValueLength = 0;
            this.CommandLength = 0;
            this.Description = null;
        }
    }
}
