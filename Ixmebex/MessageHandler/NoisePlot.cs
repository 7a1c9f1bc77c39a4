/*
 * Requests an FFT noise spectrum from the device and copies the reply's element, point count,
 * frequency, averaging and points into public fields for the caller. Run stores the requested
 * point count in m_Params and then sends. The send always forces direct mode and scales the
 * timeout by the point count. FireComplete signals that the public fields hold the new result.
 */
using System;

using Ixmebex.DecodeData;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;

namespace Ixmebex.MessageHandler
{
    public class NoisePlot : CommonHandling
    {
        /// <summary>
        /// These public fields are outputs filled from the reply. Only the point count passed to
        /// Run shapes the request. m_dblPoints stays null until a reply arrives.
        /// </summary>
        public ushort m_nElement = 0;
        public CmdFftParams.NumPoints m_ePoints = CmdFftParams.NumPoints._256;
        public ushort m_nAveraging = 16;
        public ushort m_nFrequency = 0;
        public double[] m_dblPoints = null;
        CmdFftParams m_Params = new CmdFftParams();

        public NoisePlot() { m_sName = "NoisePlot"; }
        protected override void Abort() { }
        public void Run(CmdFftParams.NumPoints np)
        {
            m_Params.m_ePoints = np;
            Run();
            resetRetry();
            s_NextAction = sendFFT;
            sendFFT();
        }
        /// <summary>
        /// Formats the values from the last reply, or the defaults if no reply has arrived yet.
        /// </summary>
        public string sReport
        {
            get
            {
                return string.Format("Element {0}, Points {1}, Averaging {2}, Frequency {3}",
                     m_nElement
                    , m_ePoints.ToString()
                    , m_nAveraging
                    , m_nFrequency
                    );
            }
        }

        void sendFFT() // Force direct for FFT
        {
            s_Command.setDirect(true);
            var cmd = CommandFFT.getCommand(m_Params, "");
            cmd.setSpecificHandler(ProcessPoints);
            cmd.Subscribe(this);
            // For example, with m_nTimeout = 10, t starts at 11. It becomes 22 for 256 points, 44
            // for 512 points, and stays 11 for any other count.
            var t = m_nTimeout + 1; // Timing has been tuned for this minimum 
            switch (m_Params.m_ePoints)
            {
                case CmdFftParams.NumPoints._256: t *= 2; break; // Tuned
                case CmdFftParams.NumPoints._512: t *= 4; break; // Tuned
            }
            sendCommand(cmd, t);
        }
        /// <summary>
        /// Returns false for a message that is not a CommandFFT, and then the fields are left
        /// unchanged.
        /// </summary>
        bool ProcessPoints(GenericMsg gm)
        {
            bool bhandled = false;
            var cmd = gm as CommandFFT;
            if (cmd != null)
            {
                m_nElement = cmd.m_nElement;
                m_ePoints = cmd.m_ePoints;
                m_nFrequency = cmd.m_nFrequency;
                m_nAveraging = cmd.m_nAveraging;
                m_dblPoints = cmd.m_dblPoints;
                bhandled = true;
                FireComplete();
            }
            return bhandled;
        }
    }
}
