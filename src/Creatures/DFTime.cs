// -- System
using System;

// -- UnityEngine
using UnityEngine;

namespace Creatures
{
public class DFTime
{
    /// <summary>
    /// SetTime fills this with day-of-month × 86400 plus the time of day plus an offset; the
    /// constructor and the setter accept any value.
    /// </summary>
    private long _sec;
    /// <summary>
    /// Holds the date as a yyyyMMdd number; the DFTime(long) constructor leaves it at 0.
    /// </summary>
    private long _day;

    public DFTime()
    {
        SetTime(0);
    }

    public DFTime(long sec)
    {
        _sec = sec;
    }

    public long sec
    {
        set { _sec = value; }
        get { return _sec; }
    }

    public long day
    {
        set { _day = value; }
        get { return _day; }
    }

    /// <summary>
    /// 현재 시간 설정
    /// </summary>
    public void SetTime()
    {
        SetTime(0);
    }

    /// <summary>
    /// 현재 시간을 초로 변환 해 저장
    /// </summary>
    public void SetTime(long addedSec)
    {
        // On the 3rd at 10:15:20 with addedSec 0, _sec is 3*86400 + 10*3600 + 15*60 + 20 = 296120.
        // The day of month starts at 1, so the first of a month already adds 86400.
        _day = Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd"));

        _sec = Convert.ToInt32(DateTime.Now.ToString("dd")) * 60 * 60 * 24;
        _sec += Convert.ToInt32(DateTime.Now.ToString("HH")) * 60 * 60;
        _sec += Convert.ToInt32(DateTime.Now.ToString("mm")) * 60;
        _sec += Convert.ToInt32(DateTime.Now.ToString("ss"));

        _sec += addedSec;
    }

    /// <summary>
    /// 현재 시간 반환
    /// </summary>
    public static DFTime GetCurrentTime()
    {
        return new DFTime();
    }

    /// <summary>
    /// Returns total hours, not wrapped at 24. Together with GetMin and GetSec it splits a
    /// duration: 3725 gives 1, 2 and 5.
    /// </summary>
    public static long GetHour(long sec)
    {
        return sec / 60 / 60;
    }

    public static long GetMin(long sec)
    {
        return sec % (60 * 60) / 60;
    }

    public static long GetSec(long sec)
    {
        return sec % 60;
    }
}
}
