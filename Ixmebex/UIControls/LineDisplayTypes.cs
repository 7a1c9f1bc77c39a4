namespace Ixmebex.UIControls
{
    /// <summary>
    /// The kind of a line in the monitor views, which sets its colour: received lines in the
    /// view's own colour, sent lines green, errors and warnings orange-red.
    /// </summary>
    public enum LineDisplayTypes
    {
        Inbound,
        Default = Inbound,
        Normal = Inbound,
        Rx = Inbound,
        eInfo = Inbound,

        Outbound,
        LineTypeTxToLoc = Outbound,

        Error,
        eWarning = Error,
        Log = Error,
        Input = Error,
    }
}
