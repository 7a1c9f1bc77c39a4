/*
 * Sends a byte array to a remote receiver with XMODEM framing in 1024-byte blocks. Output goes
 * through a caller-supplied delegate, and input comes from a queue that ReceiveBytes fills.
 * XmodemTransmit waits for the receiver's start byte and picks CRC or checksum mode from it. It
 * then hands off to startTrans, which sends numbered blocks, resends each until acknowledged and
 * ends with EOT. ReadByte blocks on an event until ReceiveBytes has queued data, so ReceiveBytes
 * must be called from another thread while a transfer runs. Progress and the final result are
 * reported through PacketSent.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Ixmebex.Helpers
{
    public enum XModemStatus 
    {
        Idle,
        AwatingSync,
        Transferring
    };

    public class XModemStatusEventArgs : EventArgs
    {
        public XModemStatus Status;
        public double PercentageComplete;
        public int Error;
        public XModemStatusEventArgs(XModemStatus eStatus, double dPercentageComplete, int nError)
        {
            Status = eStatus;
            PercentageComplete = dPercentageComplete;
            Error = nError;
        }

    }

    public class XModem
    {
        public delegate bool Transmit(byte[] data, int length);
        private readonly byte STX = 2;      //START OF TEXT
        private readonly byte EOT = 4;      //END OF TRANSMISSION
        private readonly byte ACK = 6;      //ALL CLEAR
        private readonly byte NAK = 21;     //SOMETHING IS WRONG???
        private readonly byte CAN = 24;     //CANCEL TRANSMISSION
        private readonly byte CTRLZ = 0x1a; //PAD CHR

        /// <summary>
        /// Number of sends of one block before startTrans gives up with -4.
        /// </summary>
        private readonly UInt16 MAXRETRANS = 25;
        private readonly int bufsz = 1024;

        /// <summary>
        /// Bytes received from the remote end, consumed one at a time by ReadByte; every access is
        /// made under a lock on this queue.
        /// </summary>
        Queue<byte> m_RxQueue = new Queue<byte>();
        /// <summary>
        /// Signalled while the queue holds bytes and reset when it is emptied, so ReadByte can wait
        /// with a timeout instead of polling.
        /// </summary>
        ManualResetEvent m_RxQueueEvent = new ManualResetEvent(false);

        public event EventHandler<XModemStatusEventArgs> PacketSent;

        Transmit m_TransmitDelegate;
        public XModem(Transmit TransmitDelegate)
        {
            m_TransmitDelegate = TransmitDelegate;
        }
        /***********************************************************************/
        /* xmodemTransmit
         src    The file you want to send	
         srcsz  The size of this file */
        /***********************************************************************/
        public int XmodemTransmit(byte[] src, int srcsz, int nInitialWait_s)
        {
            // Stays -2 if no usable start byte arrives in time or an exception is thrown first,
            // becomes -1 on a remote cancel, and otherwise takes startTrans's result.
            int nRet = -2;
            try
            {
                if (PacketSent != null)
                {
                    XModemStatusEventArgs args = new XModemStatusEventArgs(XModemStatus.AwatingSync,0.0, 0);
                    PacketSent(this, args);
                }
                // Stale input is dropped so a leftover reply is not taken for the receiver's start
                // byte.
                DiscardInBuffer();

                // Waits up to nInitialWait_s seconds; a timeout gives -1, which matches none of
                // the branches below.
                int nCrcSum = ReadByte(nInitialWait_s * 1000);
               
                if (nCrcSum >= 0)
                {
                    // 'C' asks for CRC-16 blocks and NAK for the one-byte checksum; the flag
                    // passed also adds the extra trailer byte to each send.
                    if (nCrcSum == 'C')
                    {
                        nRet = startTrans(src, srcsz, 1);
                    }
                    else if (nCrcSum == NAK)
                    {
                        nRet = startTrans(src, srcsz, 0);
                    }
                    else if (nCrcSum == CAN)
                    {
                        // A cancel counts only when a second CAN follows within one second.
                        nCrcSum = ReadByte(1000);
                        if (nCrcSum == CAN)
                        {
                            writeByte(ACK);
                            DiscardInBuffer();
                            nRet = -1;
                        }
                    }
                }
                writeByte(CAN);
                writeByte(CAN);
                writeByte(CAN);
                DiscardInBuffer();
            }
            catch(Exception o)
            {
                // Logged and swallowed; nRet keeps whatever value it had when the exception was
                // thrown.
                WindowsEvent.Log(o);
            }
            finally
            {
                // Idle ends every run: 100 percent with error 0 on success, otherwise 0 percent
                // with the negative code in Error.
                if (PacketSent != null)
                {
                    if (nRet >= 0)
                    {
                        XModemStatusEventArgs args = new XModemStatusEventArgs(XModemStatus.Idle, 100.0, 0);
                        PacketSent(this, args);
                    }
                    else
                    {
                        XModemStatusEventArgs args = new XModemStatusEventArgs(XModemStatus.Idle, 0.0, nRet);
                        PacketSent(this, args);
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// Returns the byte count covered by acknowledged blocks, or -1 (remote cancel), -4 (a
        /// block still unacknowledged after MAXRETRANS sends) or -5 (EOT unacknowledged). crc is 1
        /// for CRC-16 mode and 0 for checksum mode.
        /// </summary>
        int startTrans(byte[] src, int srcsz, int crc)
        {
            if (PacketSent != null)
            {
                XModemStatusEventArgs args = new XModemStatusEventArgs(XModemStatus.Transferring, 0.0, 0);
                PacketSent(this, args);
            }

            // Holds STX, the block number, its complement, 1024 data bytes and up to two check
            // bytes, so at most 1029 bytes are used.
            byte[] xbuff = new byte[1030];
            // A byte, so in the default unchecked context ++ wraps it from 255 to 0.
            byte packetno = 1;
            int i, c, len = 0;
            int retry;

            for (; ; )
            {
                xbuff[0] = STX;
                xbuff[1] = packetno;
                xbuff[2] = (byte)(~packetno);
                // Bytes still to send. With srcsz 2500, the blocks carry 1024, 1024 and 452 bytes;
                // len then reaches 3072, c becomes -572, the loop ends and 3072 is returned.
                c = srcsz - len;

                if (c > bufsz) c = bufsz;
                if (c < 0) break;
                System.Array.Clear(xbuff, 3, bufsz);
                System.Array.Copy(src, len, xbuff, 3, c);
                for (i = 3 + c; i < 3 + bufsz; ++i) xbuff[i] = CTRLZ;

                if (crc == 1)
                {
                    // CRC-16 over the 1024 data bytes only, stored high byte first after the data.
                    UInt16 ccrc = CRC16.CRC16_ccitt(xbuff, 3, bufsz);
                    xbuff[bufsz + 3] = (byte)((ccrc >> 8) & 0xFF);
                    xbuff[bufsz + 4] = (byte)(ccrc & 0xFF);
                }
                else
                {
                    byte ccks = 0;
                    // Byte addition wraps modulo 256, so data bytes 200 and 100 sum to 44.
                    for (i = 3; i < bufsz + 3; ++i) ccks += xbuff[i];
                    xbuff[bufsz + 3] = ccks;
                }
                for (retry = 0; retry < MAXRETRANS; ++retry)
                {
                    writeBuffer(xbuff, bufsz + 4 + crc);
                    // A byte other than ACK, a CAN not followed by a second CAN, or a one-second
                    // timeout all cause the same block to be resent.
                    c = ReadByte(1000);
                    if (c >= 0)
                    {
                        if (c == ACK)
                        {
                            ++packetno;
                            len += bufsz;
                            if (PacketSent != null)
                            {
                                double dPercentageComplete = ((100.0 * len) / srcsz);
                                XModemStatusEventArgs args = new XModemStatusEventArgs(XModemStatus.Transferring, dPercentageComplete, 0);
                                PacketSent(this, args);
                            }

                            break;
                        }
                        else if (c == CAN)
                        {
                            c = ReadByte(1000);
                            if (c == CAN)
                            {
                                writeByte(ACK);
                                DiscardInBuffer();
                                return -1; /*canceled by remote*/
                            }
                        }
                    }
                }
                if (retry >= MAXRETRANS)
                {
                    writeByte(CAN);
                    writeByte(CAN);
                    writeByte(CAN);
                    DiscardInBuffer();
                    return -4; /*no sync*/
                }
            }
            // EOT is sent up to ten times, waiting half a second each time for the ACK.
            for (retry = 0; retry < 10; ++retry)
            {
                writeByte(EOT);
                c = ReadByte(500);
                if (c == ACK) break;
            }
            DiscardInBuffer();
            return (c == ACK) ? len : -5;
        }

        /// <summary>
        /// Returns the next received byte (0 to 255), or -1 if none arrives within Timeoutms
        /// milliseconds.
        /// </summary>
        private int ReadByte(int Timeoutms)
        {
            int nRet = -1;
            if (m_RxQueueEvent.WaitOne(Timeoutms))
            {
                lock (m_RxQueue)
                {
                    nRet = m_RxQueue.Dequeue();
                    // The event is reset only once the queue is empty, so the next wait blocks
                    // until ReceiveBytes adds more.
                    if (m_RxQueue.Count == 0)
                    {
                        m_RxQueueEvent.Reset();
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// Called with incoming data; an empty array is ignored and a null one throws.
        /// </summary>
        public void ReceiveBytes(byte[] bytes)
        {
            if (bytes.Length > 0)
            {
                lock (m_RxQueue)
                {
                    foreach (byte b in bytes)
                    {
                        m_RxQueue.Enqueue(b);
                    }
                    // Set while the lock is still held, so ReadByte cannot reset it between the
                    // enqueue and the signal.
                    m_RxQueueEvent.Set();
                }
            }

        }

        private void DiscardInBuffer()
        {
            lock (m_RxQueue)
            {
                m_RxQueue.Clear();
                m_RxQueueEvent.Reset();
            }
        }

        private void writeBuffer(byte[] xbuff, int size)
        {
            m_TransmitDelegate(xbuff, size);
        }

        private void writeByte(byte b)
        {
            byte[] abTx = new byte[1];
            abTx[0] = b;
            m_TransmitDelegate(abTx, 1);
        }
    }
}
