#region Using Directives


#endregion


namespace Ixmebex.UIControls
{
	/// <summary>
	/// A method that defines the entry point of a popup form when it is during closing down.
	/// </summary>
	/// <param name="sender">The popup form that triggers the event</param>
	/// <param name="e">Empty event arguments</param>
	public delegate void PopupCancelEventHandler(object sender, PopupCancelEventArgs e);

	/// <summary>
	/// A method that defines the entry point of a popup form when it is closed.
	/// </summary>
	/// <param name="sender">The popup form that triggers the event</param>
	/// <param name="e">Empty event arguments</param>
	public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
