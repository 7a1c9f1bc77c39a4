/*
 * Byte-sized report message kinds: Stats is 0 and Port is 1.
 */
namespace Ixmebex.HubComms
{
   public enum HubReportMsg:byte
   {
      Stats = 0,
      Port,
   }
}
