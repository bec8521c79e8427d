/*
 * Checks the Operate class built for Sensor modules: how it frames Modbus read and write requests,
 * and how getData turns a byte stream into whole frames. xUnit creates a fresh test class for each
 * fact, so every fact starts with a new Operate and no bytes buffered from an earlier fact.
 */
using System.Collections.Generic;
using SensorAgreement;
using Xunit;

namespace ModuleSensor.Tests
{
    public class SensorAgreementTests
    {
        Operate op = new Operate(DataTypeEnum.TypeEnum.ModelType.Sensor);

        [Fact]
        public void RequestsCarryAddressFunctionBigEndianDataAndCrcLowByteFirst()
        {
            byte[] read = null;
            Assert.Equal(Agreement.CALLCORRECT, op.getRead(0x01, 0x0000, 2, ref read));
            // 01 03 00 00 00 02 is address, function 03, start register and count, both high byte
            // first; the CRC follows, low byte first (C4 0B).
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x02, 0xC4, 0x0B }, read);
            byte[] write;
            Assert.Equal(Agreement.CALLCORRECT, op.getWrite(0x01, 0x0001, 0x0003, out write));
            Assert.Equal(new byte[] { 0x01, 0x06, 0x00, 0x01, 0x00, 0x03, 0x98, 0x0B }, write);
            // A read of zero registers must not return CALLCORRECT.
            Assert.NotEqual(Agreement.CALLCORRECT, op.getRead(0x01, 0, 0, ref read));
        }

        [Fact]
        public void ReplySplitAcrossTwoCallsIsJoined()
        {
            byte[] reply = Reply(0x02, 0x12, 0x34);
            List<byte[]> frames = new List<byte[]>();
            // Three bytes of a seven-byte reply give no frame, so Operate keeps them until the
            // rest arrives.
            Assert.Equal(0, op.getData(new byte[] { reply[0], reply[1], reply[2] }, ref frames, 0x02));
            Assert.Equal(1, op.getData(new byte[] { reply[3], reply[4], reply[5], reply[6] }, ref frames, 0x02));
            Assert.Equal(reply, frames[0]);
        }

        [Fact]
        public void OtherAddressBadCrcAndNoiseAreDropped()
        {
            byte[] other = Reply(0x05, 0, 1);
            byte[] bad = Reply(0x02, 0, 1);
            bad[6] ^= 0xff;
            byte[] good = Reply(0x02, 0, 7);
            byte[] write;
            op.getWrite(0x02, 0x10, 1, out write);
            // The stream holds "AT" noise, a reply from another address, a reply with a broken
            // CRC, a good reply, and a write request to address 2.
            List<byte> all = new List<byte> { 0x41, 0x54 };
            all.AddRange(other);
            all.AddRange(bad);
            all.AddRange(good);
            all.AddRange(write);
            // The list starts with a dummy entry; frames[0] equalling good shows getData refills
            // the list instead of appending.
            List<byte[]> frames = new List<byte[]> { new byte[1] };
            Assert.Equal(2, op.getData(all.ToArray(), ref frames, 0x02));
            Assert.Equal(good, frames[0]);
            Assert.Equal(write, frames[1]);
            // With address 0xff, replies from addresses 5 and 2 are both passed through; the two
            // calls together must report two frames.
            Assert.Equal(2, op.getData(other, ref frames, 0xff) + op.getData(good, ref frames, 0xff));
        }

        static byte[] Reply(byte device, byte hi, byte lo)
        {
            // 按0x03应答组帧：地址、功能码、字节数、数据、CRC
            byte[] frame = { device, 0x03, 0x02, hi, lo, 0, 0 };
            // CRC-16 as Modbus uses it: start 0xffff, shift right, and XOR 0xa001 whenever the
            // dropped bit was 1, over the first five bytes.
            ushort crc = 0xffff;
            for (int i = 0; i < 5; i++)
            {
                crc ^= frame[i];
                for (int b = 0; b < 8; b++) crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xa001) : (ushort)(crc >> 1);
            }
            // The CRC is stored low byte first, as Modbus frames carry it.
            frame[5] = (byte)crc;
            frame[6] = (byte)(crc >> 8);
            return frame;
        }
    }
}
