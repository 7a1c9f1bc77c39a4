/*
 * Defines the errors sent to GenericMsg observers through OnError: timeout, authentication
 * failure, NO_REPLY, and NO_DATA (also used for FAILED). Each holds the failing message and a
 * short error text, which only the internal constructors set. ToString gives "name - error"
 * instead of the base message and stack trace. The constructors do not pass the text to the base
 * Exception, so its Message stays the default.
 */
using System;

namespace CommsLib6G
{
    public class GenericMsgTimeoutException : Exception
    {
        public GenericMsg m_Msg;
        public string m_sError;

        internal GenericMsgTimeoutException(GenericMsg gm, string sErr)
        {
            m_Msg = gm;
            m_sError = sErr;
        }

        public override string ToString()
        {
            // For example, a timed-out message named GGA gives "GGA - Timed Out".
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
            return string.Format("{0} - {1}",m_Msg.sName, m_sError );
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
