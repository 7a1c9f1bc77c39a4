/*
 * Plain enums for alarm severity and for the kind of file data.
 */
namespace Ixmebex.HubComms
{
	public enum EAlarmLevel { Error, Warning, Information }
		
	public enum EFileType { BinaryData, TextData, HexData }
}
