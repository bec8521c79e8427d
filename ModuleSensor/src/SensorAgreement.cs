/*
 * Builds Modbus RTU requests and cuts reply frames out of received bytes. getRead and getWrite
 * keep no state: they lay out the fields and append the CRC through addCrc. getData keeps unparsed
 * bytes in rcvBuffer between calls, so a frame split across two reads is completed on the next
 * call, and bytes from different links must not share one instance. The constructor ignores its
 * module type.
 */
using System.Collections.Generic;

namespace SensorAgreement
{
    /// <summary>
    /// 协议调用结果
    /// </summary>
    public static class Agreement
    {
        /// <summary>
        /// 调用成功
        /// </summary>
        public const int CALLCORRECT = 0;
    }

    /// <summary>
    /// 模块协议（Modbus RTU）：组读写帧、解析应答帧。
    /// 帧格式：地址 + 功能码 + 数据（高字节在前） + CRC16（低字节在前）
    /// </summary>
    public class Operate
    {
        /// <summary>
        /// 未处理完的接收字节（跨多次调用保留）
        /// </summary>
        private List<byte> rcvBuffer = new List<byte>();

        /// <param name="modelType">模块类型（传感器模块均为Modbus RTU）</param>
        public Operate(DataTypeEnum.TypeEnum.ModelType modelType)
        {
        }

        /// <summary>
        /// 读保持寄存器（功能码0x03）
        /// </summary>
        /// <param name="device">模块地址</param>
        /// <param name="register">起始寄存器</param>
        /// <param name="count">寄存器个数（1~125）</param>
        /// <param name="frame">组好的帧</param>
        /// <returns>Agreement.CALLCORRECT为成功</returns>
        public int getRead(byte device, ushort register, int count, ref byte[] frame)
        {
            // Up to 125 registers keeps the reply's byte count (2 × 125 = 250) inside its single
            // length byte; other counts return 1 and leave frame as it was.
            if (count < 1 || count > 125)
            {
                return 1;//参数错误
            }
            // Fields go high byte first: device 1, register 0x0006, count 2 gives 01 03 00 06 00
            // 02, then the CRC with its low byte first.
            frame = addCrc(new byte[] { device, 0x03, (byte)(register >> 8), (byte)register, (byte)(count >> 8), (byte)count });
            return Agreement.CALLCORRECT;
        }

        /// <summary>
        /// 写单个寄存器（功能码0x06）
        /// </summary>
        public int getWrite(byte device, ushort register, short value, out byte[] frame)
        {
            // Each byte is cut from the short, so negative values go out as two's complement, e.g.
            // -1 as FF FF.
            frame = addCrc(new byte[] { device, 0x06, (byte)(register >> 8), (byte)register, (byte)(value >> 8), (byte)value });
            return Agreement.CALLCORRECT;
        }

        /// <summary>
        /// 解析接收数据：把本次收到的字节接在上次剩下的字节后面，取出所有完整且CRC正确的应答帧
        /// （0x03、0x06及异常应答），只保留地址为device的帧（0xff表示任意地址）。
        /// </summary>
        /// <param name="received">本次收到的字节</param>
        /// <param name="frames">解析出的帧（原有内容被替换）</param>
        /// <param name="device">模块地址，0xff为任意</param>
        /// <returns>解析出的帧数</returns>
        public int getData(byte[] received, ref List<byte[]> frames, byte device)
        {
            frames.Clear();
            rcvBuffer.AddRange(received);
            int start = 0;
            // Five bytes is the shortest reply, an exception frame; a shorter tail waits for more
            // data.
            while (rcvBuffer.Count - start >= 5)
            {
                int len = frameLength(start);
                // A complete frame with a good CRC is consumed whether or not its address matches;
                // a bad CRC moves on by one byte, since the header may have been a false match.
                if (len > 0 && start + len <= rcvBuffer.Count)
                {
                    if (crcOk(start, len))
                    {
                        if (device == 0xff || rcvBuffer[start] == device)
                        {
                            frames.Add(rcvBuffer.GetRange(start, len).ToArray());
                        }
                        start += len;
                    }
                    else
                    {
                        start++;
                    }
                }
                else if (len > 0 && !hasFrameAfter(start))
                {
                    break;//帧未收完，等待后续数据
                }
                else
                {
                    start++;//不是帧头，跳过
                }
            }
            // Removes only consumed or skipped bytes; e.g. 01 03 04 00 0A, which is four bytes
            // short of its nine, stays buffered until the next call supplies the rest.
            rcvBuffer.RemoveRange(0, start);
            return frames.Count;
        }

        /// <summary>
        /// 从pos开始的帧长度，不是应答帧头时为0
        /// </summary>
        private int frameLength(int pos)
        {
            byte func = rcvBuffer[pos + 1];
            // Address, function, count byte, data and CRC: a count byte of 4 gives 3 + 4 + 2 = 9.
            if (func == 0x03) return 3 + rcvBuffer[pos + 2] + 2;
            if (func == 0x06) return 8;
            // 0x83 and 0x86 are the exception replies to 0x03 and 0x06, holding one code byte.
            if (func == 0x83 || func == 0x86) return 5;
            return 0;
        }

        /// <summary>
        /// pos之后是否已有一个完整正确的帧（pos处的帧头为误判）
        /// </summary>
        private bool hasFrameAfter(int pos)
        {
            // Looks for any valid frame starting after pos; finding one means pos was not a real
            // header, so getData skips a byte instead of waiting.
            for (int i = pos + 1; rcvBuffer.Count - i >= 5; i++)
            {
                int len = frameLength(i);
                if (len > 0 && i + len <= rcvBuffer.Count && crcOk(i, len))
                {
                    return true;
                }
            }
            return false;
        }

        private bool crcOk(int pos, int len)
        {
            ushort crc = crc16(rcvBuffer, pos, len - 2);
            return rcvBuffer[pos + len - 2] == (byte)crc && rcvBuffer[pos + len - 1] == (byte)(crc >> 8);
        }

        private static byte[] addCrc(byte[] data)
        {
            ushort crc = crc16(data, 0, data.Length);
            byte[] frame = new byte[data.Length + 2];
            data.CopyTo(frame, 0);
            frame[data.Length] = (byte)crc;
            frame[data.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// CRC16（Modbus）
        /// </summary>
        private static ushort crc16(IList<byte> data, int start, int count)
        {
            ushort crc = 0xffff;
            for (int i = start; i < start + count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xa001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
