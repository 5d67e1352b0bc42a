/*
 * Holds a time as separate fields plus a second count from the year 2000, converting between the
 * two with a simplified calendar of 30-day months and 360-day years.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DateTime
{
    public int year = 0;
    public int month = 0;
    public int day = 0;
    public int hour = 0;
    public int minute = 0;
    public int second = 0;
	
    // total seconds
    public int total = 0;
	
    public virtual void Set(System.DateTime dt)
    {
        year = dt.Year;
        month = dt.Month;
        day = dt.Day;
        hour = dt.Hour;
        minute = dt.Minute;
        second = dt.Second;
        ToTotal();
    }
	
    public virtual string HourMinSec
    {
        get 
        {
            string str = string.Empty;
            // Hours are dropped when zero and never padded, while minutes and seconds are padded
            // to two digits, e.g. 1:05:09 or 05:09.
            if(hour > 0) str = hour + ":";
            if(minute < 10) str += "0";
            str += minute + ":";
            if(second < 10) str += "0";
            str += second;
            return str;
        }
        
    }
	
    public virtual string DayHourMinSec
    {
        get
        {
            string str = string.Empty;
            if(day > 0) str = day + ":";
            return str + HourMinSec;
        }
        
    }
    
    public virtual int ToTotal()
    {
        // Fixed 360-day years and 30-day months give a count that is not true elapsed time; e.g.
        // 2001-01-01 00:00:00 gives 31104000 + 2592000 + 86400 = 33782400.
        total = (year - 2000) * 31104000
            + month * 2592000
                + day * 86400
                    + hour * 3600
                        + minute * 60 
                            + second;
        return total;
    }
    
    public virtual void ToDateTime(int secs)
    {
        total = secs;
        
        year = secs / 31104000 + 2000;
        secs %= 31104000;
        
        month = secs / 2592000;
        secs %= 2592000;
        
        day = secs / 86400;
        secs %= 86400;
        
        hour = secs / 3600;
        secs %= 3600;
        
        minute = secs / 60;
        second = secs % 60;
    }
}
