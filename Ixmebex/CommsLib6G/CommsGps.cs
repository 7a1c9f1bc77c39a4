/*
 * Wraps a port named "GPS" and attaches a GPS receiver to it. Each text line that the wrapper
 * assembles from incoming bytes is handed to that receiver, which tries the registered GPS message
 * parsers on it.
 */
using System;
using System.Text.RegularExpressions;      //!< Regular Expressions
using Ixmebex.CommsLib6G;
using Ixmebex.Communication;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.UIControls;

namespace Ixmebex.CommsLib6G
{
    public class CommsGps : CommsWrap
    {
        protected ReceiverGps m_rc = new ReceiverGps();

        #region Lifecycle Management
        public CommsGps(IPortConfig pc) : base("GPS",pc)
        {
            m_rc.Subscribe(this);
        }
        #endregion

    }
}
