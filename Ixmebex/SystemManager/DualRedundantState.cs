/*
 * Byte-backed states for dual-redundant operation, each with a Description text; the explicit
 * values 0 to 8 keep each number fixed even if members are reordered.
 */
#region Using Directives
using System.ComponentModel;
#endregion

namespace Ixmebex.SystemManager
{
	#region DualRedundantState Enumeration
	/// <summary>
	/// Descriptor of the Dual Redundant (DR) state
	/// </summary>
	public enum DualRedundantState : byte
	{
		[Description("Waiting...")]			Unknown = 0,
		[Description("Starting...")]		StartUp = 1,
		[Description("Becoming Slave")]		PreparingToBecomeSlave = 2,
		[Description("SLAVE")]				Slave = 3,
		[Description("Becoming Master")]	WaitingToBecomeMaster = 4,
		[Description("MASTER")]				Master = 5,
		[Description("Shutting Down")]		ShuttingDown = 6,
		[Description("Independent")]		DualIndependent = 7,
		/// <summary>
		/// The only member whose Description is an empty string.
		/// </summary>
		[Description("")]					NotDualRedundant = 8,
	}
	#endregion
}
