/*
 * Requests an FFT noise plot with a chosen number of points and keeps the returned points and
 * settings. Run stores the point count in m_Params and sends the FFT command. ProcessPoints copies
 * the reply into the public fields and completes, after which sReport describes that result.
 */
using Commands6G;
using CommsLib6G;

namespace MessageHandler
{
    public class NoisePlot : CommonHandling
    {
        public ushort m_nElement;
        public ushort m_nFrequency;
        public double[] m_dblPoints;
        /// <summary>
        /// Request parameters sent with the FFT command; Run sets only m_ePoints on them.
        /// </summary>
        private readonly CmdFftParams m_Params = new CmdFftParams();
        /// <summary>
        /// Defaults shown before any reply; a reply overwrites them with the values it reports.
        /// </summary>
        public CmdFftParams.NumPoints m_ePoints = CmdFftParams.NumPoints.PowerOf2_256;
        public ushort m_nAveraging = 16;

        public NoisePlot()
        {
            m_sName = "NoisePlot";
        }

        protected override void Abort()
        {
        }

        public void Run(CmdFftParams.NumPoints np)
        {
            m_Params.m_ePoints = np;
            base.Run();
            resetRetry();
            s_NextAction = sendFFT;
            sendFFT();
        }

        /// <summary>
        /// Built from the public fields, so after a reply it shows the reply's values rather than
        /// the request's.
        /// </summary>
        public string sReport
        {
            get
            {
                return string.Format("Element {0}, Points {1}, Averaging {2}, Frequency {3}", m_nElement,
                    m_ePoints.ToString(), m_nAveraging, m_nFrequency);
            }
        }

        private void sendFFT()
        {
            var pi = CommandFFT.getCommand(m_Params);
            pi.setSpecificHandler(ProcessPoints);
            pi.Subscribe(this);

            // The timeout grows with the point count. With m_nTimeout 5 the base is 6, which
            // becomes 12 for 256 points and 24 for 512 points, and stays 6 for any other size.
            var nTimeout = m_nTimeout + 1;
            switch (m_Params.m_ePoints)
            {
                case CmdFftParams.NumPoints.PowerOf2_256:
                    nTimeout *= 2;
                    break;
                case CmdFftParams.NumPoints.PowerOf2_512:
                    nTimeout *= 4;
                    break;
            }

            sendCommand(pi, nTimeout);
        }

        private bool ProcessPoints(GenericMsg gm)
        {
            var bRet = false;

            var p = gm as CommandFFT;
            if (p != null)
            {
                m_nElement = p.m_nElement;
                m_ePoints = p.m_ePoints;
                m_nFrequency = p.m_nFrequency;
                m_nAveraging = p.m_nAveraging;
                m_dblPoints = p.m_dblPoints;
                bRet = true;
                FireComplete();
            }

            return bRet;
        }
    }
}
