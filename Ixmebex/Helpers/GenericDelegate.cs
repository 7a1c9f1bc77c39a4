namespace Ixmebex.Helpers
{
    /// <summary>
    /// A method taking one input and returning one result, run by AsyncMethodInvoker through BeginInvoke.
    /// </summary>
    public delegate R GenericDelegate<T, R>(T input);
}
