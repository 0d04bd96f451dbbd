/*
 * Plain holder of a command string, its function name and a remark, with no change events.
 */
using System.Windows;

namespace QuabeRex.Models
{
    public class FormatCMDModel
    {
        public string cmd { get; set; }
        public string funcName { get; set; }
        public string remark{ get; set; }
    }
}
