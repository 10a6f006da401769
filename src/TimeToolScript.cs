/*
 * Converts between millisecond timestamps and local DateTime values and formats them as text. Each
 * getTimeStr variant repeats the same steps: it finds the seconds from the 1970 origin (in local
 * time) to now, subtracts the stamp's seconds, and takes that offset back off DateTime.Now. It
 * then zero-pads the fields and joins them in that method's layout. TransformTime and
 * TransformTime2 parse date strings and both end in GetTimeStamp, while DateTimeToStamp and
 * StampToDatetime measure from the local-time 1970 origin instead. getCutDownTime splits the
 * seconds left until a target into days, hours, minutes and seconds.
 */
using UnityEngine;
using System;

/// <summary>
/// 时间的辅助类
/// </summary>
public static class TimeToolScript {

    /// <summary>
    /// 通过时间戳得到时间
    /// </summary>
    /// <param name="dateTime">时间戳</param>
    /// <returns></returns>
    public static string getTimeStr(long dateTime){
        // Seconds from 1 Jan 1970, converted to the current local time zone, up to now; the
        // timestamp is measured against this.
        var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
 
        long nowStamp = (long)timeSpan.TotalSeconds;

        // The stamp is in milliseconds, so integer division by 1000 drops the millisecond part;
        // the result is how many seconds ago the stamp lies, negative for a future stamp. Example:
        // a stamp 90000 ms before now gives 90.
        int secondsAgo = (int)(nowStamp - dateTime/1000);

        // Stepping back that many seconds from now gives the stamp's local date and time, e.g. 90
        // seconds earlier.
        DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
        string year = time.Year + "";
        // Values below 10 get a leading zero, so month 3 becomes "03" while 11 stays "11"; day,
        // hour, minute and second are padded the same way.
        string month = time.Month>=10?time.Month+"":"0"+time.Month;
        string day = time.Day>=10?time.Day+"":"0"+time.Day;
        string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
        string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
        string scend = time.Second>=10?time.Second+"":"0"+time.Second;

        // Gives year-month-day, two spaces, then hour:minute:second, e.g. "2016-09-20  13:05:07".
        return year + "-" +  month + "-" +  day + "  " + hour + ":" + minit + ":" + scend;
 
    }
    /// <summary>
    /// Same conversion as getTimeStr, but it returns only minute:second, e.g. "05:07".
    /// </summary>
    public static string getTimeStr2(long dateTime){
        var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
 
        long nowStamp = (long)timeSpan.TotalSeconds;
 
        int secondsAgo = (int)(nowStamp - dateTime/1000);
 
        DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
        string year = time.Year + "";
        string month = time.Month+1>=10?time.Month+"":"0"+time.Month;
        string day = time.Day>=10?time.Day+"":"0"+time.Day;
        string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
        string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
        string scend = time.Second>=10?time.Second+"":"0"+time.Second;
 
        return minit + ":" + scend;
 
    }
    /// <summary>
    /// Same conversion, but it returns the date joined by dots, e.g. "2016.09.20".
    /// </summary>
    public static string getTimeStr3(long dateTime){
        var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
 
        long nowStamp = (long)timeSpan.TotalSeconds;
 
        int secondsAgo = (int)(nowStamp - dateTime/1000);
 
        DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
        string year = time.Year + "";
        string month = time.Month>=10?time.Month+"":"0"+time.Month;
        string day = time.Day>=10?time.Day+"":"0"+time.Day;
        string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
        string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
        string scend = time.Second>=10?time.Second+"":"0"+time.Second;
 
        return year + "." +  month + "." +  day;
 
    }


    /// <summary>
    /// Same conversion, but it returns hour:minute:second, e.g. "13:05:07".
    /// </summary>
    public static string getTimeStr4(long dateTime){
        var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
 
        long nowStamp = (long)timeSpan.TotalSeconds;
 
        int secondsAgo = (int)(nowStamp - dateTime/1000);
 
        DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
        string year = time.Year + "";
        string month = time.Month+1>=10?time.Month+"":"0"+time.Month;
        string day = time.Day>=10?time.Day+"":"0"+time.Day;
        string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
        string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
        string scend = time.Second>=10?time.Second+"":"0"+time.Second;
        return  hour + ":" + minit + ":" + scend;
 
    }
    /// <summary>
    /// Same conversion, but it returns month-day and hour:minute, with no year or seconds, e.g.
    /// "09-20 13:05".
    /// </summary>
    public static string getTimeStr5(long dateTime){
        var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
 
        long nowStamp = (long)timeSpan.TotalSeconds;
 
        int secondsAgo = (int)(nowStamp - dateTime/1000);
 
        DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
        string year = time.Year + "";
        string month = time.Month>=10?time.Month+"":"0"+time.Month;
        string day = time.Day>=10?time.Day+"":"0"+time.Day;
        string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
        string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
        string scend = time.Second>=10?time.Second+"":"0"+time.Second;
 
        return month + "-" +  day + " " + hour + ":" + minit ;
 
    }
    /// <summary>
    /// Same conversion, with every part joined by dashes, e.g. "09-20-13-05".
    /// </summary>
    public static string getTimeStr6(long dateTime){
        var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
 
        long nowStamp = (long)timeSpan.TotalSeconds;
 
        int secondsAgo = (int)(nowStamp - dateTime/1000);
 
        DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
        string year = time.Year + "";
        string month = time.Month>=10?time.Month+"":"0"+time.Month;
        string day = time.Day>=10?time.Day+"":"0"+time.Day;
        string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
        string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
        string scend = time.Second>=10?time.Second+"":"0"+time.Second;
 
        return month + "-" +  day + "-" +  hour + "-" + minit ;
 
    }


	/// <summary>
	/// Same conversion, but it returns only hour:minute, e.g. "13:05".
	/// </summary>
	public static string getTimeStr7(long dateTime){
		var timeSpan = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

		long nowStamp = (long)timeSpan.TotalSeconds;

		int secondsAgo = (int)(nowStamp - dateTime/1000);

		DateTime time = DateTime.Now.AddSeconds(-1*secondsAgo);
		string year = time.Year + "";
		string month = time.Month+1>=10?time.Month+"":"0"+time.Month;
		string day = time.Day>=10?time.Day+"":"0"+time.Day;
		string hour = time.Hour>=10?time.Hour+"":"0"+time.Hour;
		string minit = time.Minute>=10?time.Minute+"":"0"+time.Minute;
		string scend = time.Second>=10?time.Second+"":"0"+time.Second;
		return hour+ ":" + minit;

	}







	/// <summary>  
	/// 获取时间戳  
	/// </summary>  
	/// <param name="dt"></param>  
	/// <returns></returns>  
	public static long GetTimeStamp(DateTime dt)  
	{  
		// The reference is 08:00 on 1 Jan 1970, not midnight, so results count from that instant.
		DateTime dt1970 = new DateTime(1970, 1, 1, 8, 0, 0);  
		// Whole seconds since the reference; Convert.ToInt32 rounds away the fraction, and
		// multiplying by 1000 gives milliseconds that end in 000. Example: 08:01:00 on 1 Jan 1970
		// gives 60, which becomes 60000.
		long a = Convert.ToInt32((dt - dt1970).TotalSeconds);  
		return   a * 1000;  
	}  






	/// <summary>  
	/// 转换时间  
	/// </summary>  
	/// <param name="time">时间格式2016/9/20</param>  
	/// <returns></returns>  
	public static long TransformTime(string time)  
	{  
		long times=0;  
		DateTime dateTime;  
		// Expects year/month/day, e.g. "2016/9/20"; any other number of parts skips the
		// conversion, and the method returns 0.
		String[] time1 = time.Split('/');  
		if (time1.Length == 3)  
		{  
			// Builds midnight of that day. int.Parse throws on a part that is not a number, and
			// the DateTime constructor throws on an impossible date such as month 13.
			dateTime = new DateTime(int.Parse(time1[0]), int.Parse(time1[1]), int.Parse(time1[2]));  
			times = GetTimeStamp(dateTime);  
		}  
		return times;  
	}   

	/// <summary>  
	/// 转换时间  
	/// </summary>  
	/// <param name="time">时间格式2016/9/20</param>  
	/// <returns></returns>  
	public static long TransformTime2(string time,string time2)  
	{  
		long times=0;  
		DateTime dateTime;  
		String[] time1 = time.Split('/');  
		// The second string must be hour:minute, e.g. "13:05"; seconds are always set to 0.
		String[] time3 = time2.Split(':');  
		if (time1.Length == 3&&time3.Length==2)  
		{  
			dateTime = new DateTime(int.Parse(time1[0]), int.Parse(time1[1]), int.Parse(time1[2]),int.Parse(time3[0]), int.Parse(time3[1]),0);  
			times = GetTimeStamp(dateTime);  
		}  
		return times;  
	}   




	/// <summary>  
	/// 将c# DateTime时间格式转换为Unix时间戳格式  
	/// </summary>  
	/// <param name="now">时间</param>  
	/// <returns>string</returns>  
	public static string DateTimeToStamp(System.DateTime now)  
	{  
		System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));  
		// The result is whole seconds, truncated by the cast, and it is returned as text, not
		// milliseconds.
		long t = (long)(now - startTime).TotalSeconds;    
		return t.ToString();
	}  

	/// <summary>  
	/// 获取倒计时  
	/// </summary>  
	/// <param name="offsetTime"></param>  
	/// <returns></returns>  
	public static string getCutDownTime(DateTime offsetTime)  
	{  
		// Seconds left until the target; the cast drops any fraction of a second.
		long total = (long)(offsetTime - System.DateTime.Now).TotalSeconds; 
        // A target that is now or already past gives the all-zero countdown.
        if (total <= 0)  
		{  
			return "0天0时0分0秒";  
		}  
		  
		// Example: 90061 seconds gives 1 day (86400 s), leaving 3661; that gives 1 hour, leaving
		// 61, which is 1 minute and 1 second, so "1天1时1分1秒".
		int day = (int)total / (24 * 60 * 60);  
		total -= day * (24 * 60 * 60);  
		int hour = (int)total / (60 * 60);  
		total -= hour * (60 * 60);  
		int minit = (int)total / 60;  
		int second = (int)total - minit * 60;  
		return day + "天" + hour + "时" + minit + "分" + second + "秒";  
	}  




    /// <summary>  
    /// 将Unix时间戳转换为DateTime类型时间  
    /// </summary>  
    /// <param name="TimeStamp">时间戳</param>  
    /// <param name="isMinSeconds">是否为毫秒</param>  
    /// <returns>DateTime</returns>  
    public static System.DateTime StampToDatetime(this long TimeStamp, bool isMinSeconds)  
    {  
	    System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));  

	    // The flag sets the unit of the receiver: true reads it as milliseconds, false as seconds.
	    // For example, 60000L.StampToDatetime(true) and 60L.StampToDatetime(false) both give the
	    // origin plus one minute.
	    if (isMinSeconds)  
	    {  
		    return startTime.AddMilliseconds(TimeStamp);  
	    }

	    return startTime.AddSeconds(TimeStamp);
    }  

}
