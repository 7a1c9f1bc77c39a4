/*
 * Contracts for configuring and running communication ports. IPortConfig holds a port's name,
 * stream format, and log and format flags, and creates the IConnection that performs I/O. The
 * network client, network server, serial and email interfaces extend it with their endpoint
 * settings. IConnection takes callbacks for status, exceptions and received data, and exposes
 * open, close, write, counters and its incoming and outgoing loggers. Those loggers use the same
 * ILogging settings that IFileLogger extends.
 */
using System;
using System.Net;
using System.Xml;
using Ixmebex.Communication;


namespace Ixmebex.HubComms
{
   public interface IPortConfig : ILogging 
	{
      string GetName();
      void SetName(string s);
      StreamFormat GetFormat();
      void SetFormat(StreamFormat sf);

      LogFlags GetLogFlags();
      void SetLogFlags(LogFlags f);
      ushort nMaxColumns { get; set; }

      bool IsType(StreamFormat sf);
      string getSummary();

      /// <summary>
      /// Overloads with the FormatFlags pair below; the compiler picks by the argument's enum type,
      /// so a LogFlags value is only ever tested against the log flags.
      /// </summary>
      bool bCheckFlag(LogFlags lf);
      void UpdateFlag(LogFlags lf, bool bSet);
      bool UpdateDetails(IPortConfig pc);

      FormatFlags GetFormatFlags();
      void SetFormatFlags(FormatFlags f);

      bool bCheckFlag(FormatFlags ff);
      void UpdateFlag(FormatFlags ff, bool bSet);

      IBaseFormat getIFormat();
      IConnection CreateConnection();
      void SetConfig(Ixmebex.Helpers.IXmlSave xs);
   }

   public interface IErrorReport
   {
      void LogMsg(string sMsg);
      void Report(byte[] bMsg);
      void SendAlarm(Ixmebex.HubHelper.Telegram tg);
   }

   public interface ILogging
   {
      bool bLogging { get; set;}
      string sLogPath { get;set;}
      string sLogSuffix { get;set;}
      ushort nLogPeriod { get; set; }
   }

   public interface IFileLogger : ILogging
   {
      void Write(byte[] data);
      void WriteLn(string sMsg);
      bool bPrefix { get; set; }
      EFileType FileType { get; set; }
      bool IsOpen();
      string Name { get;}

      bool bSplitOnPipe { get; set; }
      void setLogParameters(ILogging il, string Suffix="");
   }

   public interface IConnection
   {
      void AddConnectionStatus(System.Action<Ixmebex.HubHelper.ConnectionStatus> ev);
      void AddExceptionHandler(System.Action<System.Exception> ev);
      /// <summary>
      /// Listeners get the buffer by reference and return a bool, so a listener can replace the
      /// array the caller holds.
      /// </summary>
      void AddListener(Ixmebex.Communication.DataReceivedEvent ev);

      bool bAscii { get; set; }
      void Close();

      int CountListeners();
      /// <summary>
      /// Both counts come back through ref parameters rather than a return value.
      /// </summary>
      void GetCounters(ref int nReceivedBytes, ref int nSentBytes);

      string getLastError();

      Ixmebex.HubHelper.ConnectionStatus getStatus();

      bool bLogging { get; set; }

      bool NshStream { get; set; }
      void Open();
      void RemoveConnectionStatus(System.Action<Ixmebex.HubHelper.ConnectionStatus> ev);
      void RemoveExceptionHandler(System.Action<System.Exception> ev);
      void RemoveListener(Ixmebex.Communication.DataReceivedEvent ev);

      void SendBreak(int nDuration);
      /// <summary>
      /// Every class already inherits ToString from object, so implementations satisfy this member
      /// without extra code.
      /// </summary>
      string ToString();
	   void UpdateConfig(IPortConfig sp);
      void UpdateLogFlags(LogFlags lf);
      /// <summary>
      /// data is passed by ref, so an implementation may replace the caller's array.
      /// </summary>
      void Write(ref byte[] data);

      ILogging getIncomingLogger();
      ILogging getOutgoingLogger();

      void setLogPath(string sPath);

      void setSplitOnPipe(bool bSet);
   }

   #region net client
   /// <summary>
   /// Listing ILogging beside IPortConfig adds no members, since IPortConfig already extends it.
   /// </summary>
   public interface INetClient : IPortConfig, ILogging
	{
      UInt32 GetSocketId()              ;
      void SetSocketId(UInt32 n) ;

      System.Net.IPAddress GetIpAddress()              ;
      void SetIpAddress(IPAddress n) ;

      bool GetUdp();
      void SetUdp(bool b);
      bool GetRetry();
      void SetRetry(bool b);
   }
	#endregion

   #region net server
   public interface INetServer : IPortConfig, ILogging
	{
      System.Net.IPAddress GetIpAddress()              ;
      void SetIpAddress(IPAddress n) ;

      UInt32 GetSocketId()              ;
      void SetSocketId(UInt32 n) ;

      ushort GetMaxConnections()              ;
      void SetMaxConnections(ushort n) ;

      bool GetUdp();
      void SetUdp(bool b);
   }
   #endregion

   #region serial
   /// <summary>
   /// Every serial setting is exchanged as a string rather than a number.
   /// </summary>
   public interface ISerialConfig : IPortConfig, ILogging
	{
      string GetPortId()              ;
      void SetPortId(string s) ;

      string GetBaudRate()              ;
      void SetBaudRate(string s) ;

      string GetDataBits()              ;
      void SetDataBits(string s) ;

      string GetStopBits()              ;
      void SetStopBits(string s) ;

      string GetParity()              ;
      void SetParity(string s) ;

      string GetBreakDuration();
      void SetBreakDuration(string s);
   }
	#endregion


   #region email
   public interface IEmailConfig : IPortConfig, ILogging 
	{
      string GetEmail();
      void SetEmail(string sEmail);
   }

   #endregion
}
