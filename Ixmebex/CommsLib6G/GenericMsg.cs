/*
 * Defines four exceptions that each carry a GenericMsg and an error text, one each for timeout,
 * failed authentication, missing reply and missing data. All share one shape: an internal
 * constructor, so only this assembly can raise them, two public fields, and a ToString that joins
 * the message name and the error.
 */
using System;

namespace Ixmebex.CommsLib6G
{
    public class GenericMsgTimeoutException : Exception 
    {
        public GenericMsg m_Msg;
        public string m_sError;

        /// <summary>
        /// The text is kept only in m_sError, so the inherited Message keeps its default; gm must
        /// be non-null, since ToString reads gm.sName.
        /// </summary>
        internal GenericMsgTimeoutException(GenericMsg gm, string sErr)
        {
            m_Msg = gm;
            m_sError = sErr;
        }
        /// <summary>
        /// For a message named Ping and the error "timed out" this gives "Ping - timed out".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", m_Msg.sName, m_sError);
        }
    }

    public class GenericMsgAuthenticationException : Exception 
    {
        public GenericMsg m_Msg;
        public string m_sError;
        internal GenericMsgAuthenticationException(GenericMsg gm, string sErr)
        {
            m_Msg = gm;
            m_sError = sErr;
        }
        public override string ToString()
        {
            return string.Format("{0} - {1}", m_Msg.sName, m_sError);
        }
    }

    public class GenericMsgNoReplyException : Exception 
    {
        public GenericMsg m_Msg;
        public string m_sError;
        internal GenericMsgNoReplyException(GenericMsg gm, string sErr)
        {
            m_Msg = gm;
            m_sError = sErr;
        }
        public override string ToString()
        {
            return string.Format("{0} - {1}", m_Msg.sName, m_sError);
        }
    }

    public class GenericMsgNoDataException : Exception 
    {
        public GenericMsg m_Msg;
        public string m_sError;
        internal GenericMsgNoDataException(GenericMsg gm, string sErr)
        {
            m_Msg = gm;
            m_sError = sErr;
        }
        public override string ToString()
        {
            return string.Format("{0} - {1}", m_Msg.sName, m_sError);
        }
    }
}
