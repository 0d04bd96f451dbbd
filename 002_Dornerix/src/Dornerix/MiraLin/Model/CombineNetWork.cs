/*
 * Plain data holders: an id plus an array of entries, each with action, stationId, readNum,
 * groupName, ipAddr and deviceType values.
 */
namespace Dornerix.MiraLin.Model
{
    public partial class CombineNetWorkInfo
    {
        public int id { get; set; }
        public CombineNetWorkJason[] data { get; set; }
    }

    public partial struct CombineNetWorkJason
    {
        public byte action { get; set; }
        public byte stationId { get; set; }
        public byte readNum { get; set; }
        public string groupName;
        public string ipAddr;
        public byte deviceType { get; set; }
    }
}
