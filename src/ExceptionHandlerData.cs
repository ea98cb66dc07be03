/*
 * JSON payload for error reports: JsonUtility serializes these public fields. Packages fills them
 * for one log entry and leaves confVersion, localTimeZone and most v fields set by its own rules.
 * v3 to v8 stay empty.
 */
using System;

public class ExceptionHandlerData
{
    public string udid = "";
    public string appId = "";
    public string deviceType = "";
    public string channel = "";
    public string version = "";
    public string confVersion = "";
    public string logType = "";
    public string logContent = "";
    public string deviceModel = "";
    public string osVersion = "";
    public string localTime = "";
    public string localTimeZone = "";
    public string v1 = "";
    public string v2 = "";
    public string v3 = "";
    public string v4 = "";
    public string v5 = "";
    public string v6 = "";
    public string v7 = "";
    public string v8 = "";

    private const string dataFmt = "{0,-30}";
    private const string prefix = "GMT";

    public static ExceptionHandlerData Packages(int type, string exceptionMessage, string stackTrace)
    {
        ExceptionHandlerData data = new ExceptionHandlerData();
        data.udid = WJUtils.GetDeviceUID();
        data.appId = "com.example.girlgenius.nearme.gamecenter";
        data.deviceType = "Android";
        data.channel = WJUtils.GetChannelName();
        data.version = UnityEngine.Application.version;

        if (AbTest.IsOpenABTest)
        {
            data.confVersion = AbTest.confVersion;
        }
        else
        {
            string confVersion = UnityEngine.Application.version.Replace(".", "");
            // Pads the version with dots removed to four characters. "1.2" becomes "12" and then
            // "1200". A longer result such as "12345" makes cnt negative, so nothing is added.
            for (int i = 0, cnt = 4 - confVersion.Length; i < cnt; i++)
            {
                confVersion += "0";
            }
            data.confVersion = confVersion;
        }

        data.logType = "crash";
        data.logContent = stackTrace;
        data.deviceModel = UnityEngine.SystemInfo.deviceModel;
        data.osVersion = UnityEngine.SystemInfo.operatingSystem;
        data.localTime = string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);

        var now = DateTime.Now;
        var offset = TimeZone.CurrentTimeZone.GetUtcOffset(now);
        // The format left-aligns the offset in 30 characters and pads with trailing spaces. A +8 h
        // offset gives "08:00:00", then "08:00", then "GMT+08:00" followed by spaces. A -5 h
        // offset gives "GMT-05:00". A +5:30 offset is not shortened and gives "GMT+05:30:00".
        var tz = string.Format(dataFmt, offset);
        tz = tz.Replace(":00:00", ":00");
        if (!tz.Contains("-"))
        {
            tz = "GMT+" + tz;
        }
        else
        {
            tz = prefix + tz;
        }
        data.localTimeZone = tz;

        // Unity's LogType as a number: Error is 0 and Exception is 4.
        data.v1 = type.ToString();
        data.v2 = exceptionMessage;
        return data;
    }
}
