/*
 * Holds the automatic upload schedule: an on/off flag plus the week days and the hours of the day
 * on which uploads run, both defaulting to every day and every hour. Custom serialization stores
 * the two lists as ArrayLists beside the fields handled by ModuleSettings. After loading, any list
 * that is still empty is refilled with the defaults. Clone copies the lists, and IsSame compares
 * the flag and the schedule, with the schedule counting only while auto upload is on. Static
 * helpers build and check week-day sequences ordered from the current culture's first day of the
 * week.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.ProjectLucy
{
  [Serializable]
  public class ProjectLucyConfiguration : ISerializable
  {
    private volatile bool autoUpload;
    private List<DayOfWeek> uploadPeriodicityWeekDays = new List<DayOfWeek>();
    private List<DateTime> uploadPeriodicityDayTimes = new List<DateTime>();

    public ProjectLucyConfiguration()
    {
      EnsureFillWeekDays();
      EnsureFillDayTimes();
    }

    private void EnsureFillWeekDays()
    {
      if (uploadPeriodicityWeekDays.Count == 0)
      {
        foreach (DayOfWeek day in GetWeekDays())
        {
          uploadPeriodicityWeekDays.Add(day);
        }
      }
    }

    private void EnsureFillDayTimes()
    {
      if (uploadPeriodicityDayTimes.Count == 0)
      {
        for (int hour = 0; hour < 24; hour++)
        {
          // Only the time of day matters in each entry; hour 3 gives DateTime.MinValue plus one
          // day and three hours.
          DateTime time = DateTime.MinValue.AddDays(1).AddHours(hour);
          uploadPeriodicityDayTimes.Add(time);
        }
      }
    }

    public ProjectLucyConfiguration(SerializationInfo info, StreamingContext context)
    {
      ModuleSettings.CustomDeserializer(this, info, context);
      // The field initializers have already created both lists, so the stored items are appended
      // to them; the EnsureFill calls then supply defaults for any list that is still empty.
      FillGenericList(info, "uploadPeriodicityWeekDays", uploadPeriodicityWeekDays);
      FillGenericList(info, "uploadPeriodicityDayTimes", uploadPeriodicityDayTimes);
      EnsureFillWeekDays();
      EnsureFillDayTimes();
    }

    private void FillGenericList<T>(SerializationInfo info, string fieldName, List<T> dayslist)
    {
      try
      {
        ArrayList arrays = (ArrayList)info.GetValue(fieldName, typeof(ArrayList));
        // The foreach casts each element to T, so a stored list with a different element type
        // throws InvalidCastException, which is not caught here.
        foreach (T day in arrays)
        {
          dayslist.Add(day);
        }
      }
      catch (SerializationException) { } //Happens when object is new and there is no stored entry into DataBase for Preferes key.
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      ModuleSettings.CustomSerializer(this, info, context);

      // Stored as ArrayList because that is the type FillGenericList reads back.
      info.AddValue("uploadPeriodicityWeekDays", new ArrayList(uploadPeriodicityWeekDays));
      info.AddValue("uploadPeriodicityDayTimes", new ArrayList(uploadPeriodicityDayTimes));
    }

    public bool AutoUpload
    {
      set { autoUpload = value; }
      get { return autoUpload; }
    }

    [NonSerializedProperty]
    public List<DayOfWeek> UploadPeriodicityWeekDays
    {
      get { return uploadPeriodicityWeekDays; }
      set { uploadPeriodicityWeekDays = value; }
    }

    [NonSerializedProperty]
    public List<DateTime> UploadPeriodicityDayTimes
    {
      get { return uploadPeriodicityDayTimes; }
      set { uploadPeriodicityDayTimes = value; }
    }

    public ProjectLucyConfiguration Clone()
    {
      // MemberwiseClone copies autoUpload, but on its own it would leave both list references
      // shared with the original.
      var clone = (ProjectLucyConfiguration)this.MemberwiseClone();

      // deep clone for lists
      clone.uploadPeriodicityWeekDays = this.uploadPeriodicityWeekDays.ToList();
      clone.uploadPeriodicityDayTimes = this.uploadPeriodicityDayTimes.ToList();

      return clone;
    }

    public bool IsSame(ProjectLucyConfiguration config)
    {
      if (config == null)
      {
        return false;
      }

      return this.autoUpload == config.autoUpload && IsUploadConfigSame(config);
    }

    public bool IsUploadConfigSame(ProjectLucyConfiguration config)
    {
      if (config == null)
      {
        return false;
      }

      // When this config has auto upload off, the schedule is ignored, so configs with different
      // lists still count as the same.
      return
        !autoUpload ||
        (HasSameItems(this.uploadPeriodicityWeekDays, config.uploadPeriodicityWeekDays) &&
         HasSameItems(this.uploadPeriodicityDayTimes, config.uploadPeriodicityDayTimes));
    }

    private static bool HasSameItems<T>(List<T> list1, List<T> list2)
    {
      // Items are compared in order, so the same days in a different order do not match.
      if (list1.Count != list2.Count)
      {
        return false;
      }
      for (int i = 0; i < list1.Count; i++)
      {
        if (!list1[i].Equals(list2[i]))
        {
          return false;
        }
      }
      return true;
    }

    public static List<DayOfWeek> GetWeekDays()
    {
      List<DayOfWeek> dayslist = new List<DayOfWeek>();
      // Starts at the culture's first day and steps forward until it wraps back, giving seven
      // days; with Monday first, the list ends with Saturday and Sunday.
      DayOfWeek day = DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
      do
      {
        dayslist.Add(day);
        day = GetNextDayOfWeek(day);
      }
      while (day != DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
      return dayslist;
    }

    public static bool IsContinuousRangeOfDays(List<DayOfWeek> days)
    {
      // An empty list or a single day never counts as a range.
      if (days.Count <= 1)
      {
        return false;
      }

      // The loop stops at the culture's last day of the week, so items after it are not checked.
      // With Monday first, Monday, Tuesday, Wednesday passes; Monday, Wednesday fails on the first
      // pair.
      for (int i = 0; days[i] != LastDayOfWeek && i < (days.Count - 1); i++)
      {
        if (GetNextDayOfWeek(days[i]) != days[i + 1])
        {
          return false;
        }
      }
      return true;
    }

    public static DayOfWeek GetNextDayOfWeek(DayOfWeek day)
    {
      // Saturday wraps to Sunday; any other day is the next enum value.
      if (day == DayOfWeek.Saturday)
      {
        return DayOfWeek.Sunday;
      }
      return day + 1;
    }

    public static DayOfWeek LastDayOfWeek
    {
      get
      {
        DayOfWeek firstDayOfWeek = DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
        // The day before the first day: Sunday first gives Saturday, Monday first gives Sunday.
        return firstDayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday : firstDayOfWeek - 1;
      }
    }
  }
}
