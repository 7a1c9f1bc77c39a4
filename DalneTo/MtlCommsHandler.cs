using System;
using CommsIface;
using CommsLib6G;
using Comms1008;


namespace DalneTo
{
    /// <summary>
    /// Raised for bulk data packets; the packet is passed through untouched in the event args.
    /// </summary>
    public delegate void SetMtlBachResponseHandler(object sender, MtlCommResponseEventArgs e);
    public delegate void SetMtlAckResponseHandler(object sender, MtlCommAckEventArgs e);

    /**
      * MtlCommsThread
      * 
      * Specific class for Mtl processing.  Most of the genral comms handling is in GeneralCommsThread
      * 
      */
    class MtlCommsThread : GeneralCommsThread
    {
        /// <summary>
        /// Multicast delegate; RegisterRspHandler adds to it, so registering the same handler twice
        /// makes it fire twice.
        /// </summary>
        SetMtlBachResponseHandler m_RspHandler;  //Command responses (acqknowledge or bulk data)
        SetMtlAckResponseHandler m_AckHandler;  //Unexpected messages (acknowledge)
        
  
        /**
          * MtlCommsThread
          * 
          *  Standard Constructor.
          */
        public MtlCommsThread()
        {
        }

        public MtlCommsThread(hubCommsInterface hci)
            : base(hci)
        {
        }

        /**
         * Cleanup
         *  Out of band thread signaling that we are quiting the program
         */
        public void Cleanup()
        {
        }

        /*
        * IsConnected
        *  communicating to a sensor head
        */
        public bool IsConnected()
        {
            return IsConnectedCommon();
        }

        public void RegisterRspHandler(SetMtlBachResponseHandler response)
        {
            // Adding again does not replace an earlier handler; each one must be removed
            // separately.
            m_RspHandler += response;
        }

        public void UnRegisterRspHandler(SetMtlBachResponseHandler response)
        {
            m_RspHandler -= response;
        }

        public void RegisterAckHandler(SetMtlAckResponseHandler response)
        {
            m_AckHandler += response;
        }

        public void UnRegisterAckHandler(SetMtlAckResponseHandler response)
        {
            m_AckHandler -= response;
        }

        protected override bool AppDataReceived(GeneralPacket packet)
        {
            //this is the processing we actually want to do

            /* 
             * Three examples of what we want to check for here
             */
            Type type = packet.GetType();
            // Bulk sensor data in string, binary or count form is raised to the response handlers
            // and always reported as handled, even when no handler is registered.
            if ((type == typeof(SensorGenericDataStringPacket)) ||
                (type == typeof(SensorGenericDataBinaryPacket)) ||
                (type == typeof(SensorGenericCountPacket)) )
            {
                //Application level bulk data
                SetMtlBachResponse(packet);
                return true;
            }
            else if (type == typeof(HubTextPacket))
            {
                // Hub text is routed through the base class text path and always counts as
                // handled.
                SetText(packet);
                return true;
            }
            else if ((type == typeof(HubNCAckPacket)) ||
                     (type == typeof(CommandNCAckPacket)) ||
                     (type == typeof(SensorCommandNCAckPacket)) ||
                     (type == typeof(SensorGenericNCAckPacket)))
            {
                //Application level nonblocking response
                return SetMtlAckResponse(packet);
            }
            
            // Returning false leaves the packet to the general handling in the base class.
            return false;   // still here so must not have processed it
        }

        protected void SetMtlBachResponse(GeneralPacket packet)
        {
            //Application level bulk data
            MtlCommResponseEventArgs args = new MtlCommResponseEventArgs();
            args.MtlPacket = packet;

            // Copying the delegate first means an unregister on another thread between the null
            // check and the call cannot leave a null delegate to invoke.
            SetMtlBachResponseHandler handler = m_RspHandler;
            if (handler != null)
                handler(this, args);
        }

        protected bool SetMtlAckResponse(GeneralPacket packet)
        {
            //Application level response
            MtlCommAckEventArgs args = new MtlCommAckEventArgs();
            args.MtlPacket = packet;

            // The same local copy guards the ack handler against a concurrent unregister.
            SetMtlAckResponseHandler handler = m_AckHandler;
            if (handler != null)
            {
                handler(this, args);
                // Only reports the ack as handled when someone was listening, so with no handler
                // the packet falls back to general processing.
                return true;
            }
            return false;
        }

    }
}
