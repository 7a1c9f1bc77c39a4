using System;

namespace HubComms
{
   /// <summary>
   /// Bit flags that may be combined, e.g. LogIncoming | LogOutgoing | AddTimestamp = 0x07.
   /// </summary>
   [Flags]
   public enum LogFlags
   {
      LogNone           = 0x00,
      LogIncoming       = 0x01,
      LogOutgoing       = 0x02,
      AddTimestamp      = 0x04,
      Ascii             = 0x08,
      AsA5              = 0x10,
      LogSingleFile     = 0x20,
      ViewWrapLines     = 0x40,
      NumericLogPrefix  = 0x80,
      BinaryAfterPipe   = 0x100,
      KeepOpen          = 0x200,
   }

   /// <summary>
   /// Parser option bits read and written through bCheckFlag and UpdateFlag.
   /// </summary>
   [Flags]
   public enum FormatFlags
   {
      FormatNone           = 0x00,
      FormatSkipDuplicates = 0x01,
      FormatStripEmpty     = 0x02,
   }
}
