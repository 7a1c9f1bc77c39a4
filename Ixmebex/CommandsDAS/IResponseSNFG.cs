using System;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Real Sensors have an interface to the Response for a Static Parameter with an object handler
    /// </summary>
    public interface IResponseSNFG
    {
        /// <summary>
        /// Get the Number of Transponders String
        /// </summary>
        /// <returns>number of Transponders string</returns>
        string getNumSensors();

        /// <summary>
        /// Tell the caller about the full response
        /// </summary>
        /// <returns>the Response from the modem in ASCII format</returns>
        string getResponse();

        /// <summary>
        /// Is this response allowed by the Grid Configuration
        /// </summary>
        /// <param name="sParams">Params as in the response to check against the configuration</param>
        /// <returns>True if the response is deemed valid, otherwise an error string is returned</returns>
        bool checkResponse(string sParams, ref string sError);
    }

}
