/*
 * Connects a ReceiverGps to a CommsWrap named GPS, so each framed line reaches the GPS parser.
 */
using System;

namespace CommsLib6G
{
    using LogFlags = HubComms.LogFlags;
    public class CommsGps : CommsWrap
    {
        protected ReceiverGps m_rc = new ReceiverGps();
        public CommsGps(HubComms.IPortConfig pc)
            : base("GPS", pc)
        {
            m_rc.Subscribe(this);
        }
    }

}
