/*
 * Pairs an unsigned 16-bit address with an int index, both set at construction.
 */
namespace ModuleSensor
{
    public class showRegInfo
    {
        public ushort addr {get; set;}
        public int cIndex { get; set; }

        public showRegInfo(ushort addr, int cIndex)
        {
            this.addr = addr;
            this.cIndex = cIndex;
        }
    }
}
