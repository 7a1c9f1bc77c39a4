/*
 * Declares the stream framing formats as bit flags, plus the interfaces that describe a format. A
 * format has terminator bytes, an optional telegram filter and format flags. The ASCII form adds a
 * transmit terminator and terminator checks on a byte array, and the binary form adds a maximum
 * size and delay.
 */
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
   public enum StreamFormat
   {
      Invalid       = 0x00,
      ASCII         = 0x01,
      ByteStuffed   = 0x02,
      A5            = 0x04,
      LsStuff       = 0x08,
      sfBinary      = 0x10,

      Nsh           = 0x20,
      /// <summary>
      /// Combined values OR the Nsh bit onto a base format, e.g. NshASCII = 0x20 | 0x01 = 0x21, so
      /// a test for the Nsh bit matches all three.
      /// </summary>
      NshASCII      = Nsh | ASCII,
      NshLsStuffed  = Nsh | LsStuff,
      NshBinary     = Nsh | sfBinary,

      /// <summary>
      /// Aliases share the numeric value of their target, so Enum.ToString on such a value may
      /// return any of the names that share it.
      /// </summary>
      Ascii = ASCII, Plain = ASCII, Epson = ASCII, UF = ASCII, A55A = A5, LsStuffed = LsStuff, Binary = sfBinary,
      NSH = Nsh, eSfNsh = Nsh, NoSyncHeuristic = Nsh,
   }

   public interface IBaseFormat
   {
      StreamFormat Format { get; }
      bool bStripEmptyTelegrams { get; set; }
      byte[] getTerminators();
      bool setTerminators(byte[] bT);
      bool isTerminator(byte b);
      bool hasFilter();
      ITgFilter getFilter();

      FormatFlags GetFormatFlags();
      bool SetFormatFlags(FormatFlags f);
      bool bCheckFlag(FormatFlags ff);
      void UpdateFlag(FormatFlags ff, bool bSet);
   }

   public interface IAsciiFormat : IBaseFormat
   {
      string sTransmitTerminator { get; set; }
      byte[] getTerminatingArray();
      bool isTerminated(byte[] bytes);
   }

   public interface IBinaryFormat : IBaseFormat
   {
      int nMaxSize { get; set; }
      int nMaxDelay { get; set; }
   }
}
