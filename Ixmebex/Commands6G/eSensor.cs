/*
 * Lists sensor kinds, with None as the zero default value.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    #region enumerations/Flags

    public enum eSensor 
    { 
        None, T, PR, INC, SV, HRP
    }

    #endregion
}
