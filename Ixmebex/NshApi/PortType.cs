namespace Ixmebex.NshApi
{
    /// <summary>
    /// The port type in use, has the port in use option to manage matching by port 
    /// name. If a port is in use you need to use the name based matching by a port
    /// in use type, because the port no longer exists within the registry or wherever.
    /// </summary>
    internal enum PortType
    {
        /// <summary>
        /// Numbers are set explicitly, so adding or reordering members leaves stored values
        /// unchanged.
        /// </summary>
        Bluetooth   = 0,
        USB         = 1,
        Serial      = 2,
        InUse       = 3,
        Discarded   = InUse
    };//End of enumeration PortType

}//End of namespace Ixmebex.NshApi
