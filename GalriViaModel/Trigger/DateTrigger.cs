/*
 * Raises day, week, month and year boundary events by polling the clock on a BackgroundWorker that
 * the constructor starts immediately. Each pass compares the current time, shifted back by
 * ZeroPointSeekSecond, with the last recorded reference times. When any boundary has passed, it
 * resets those references so that each boundary fires once. Handlers run on the worker's
 * thread-pool thread, not on the thread that created the trigger.
 */
using System;

namespace GalriVia.Model.Trigger
{
    public class DateTrigger : ITrigger
    {
        public event Event.DateEventHandler DateChanged;
        public event Event.DateEventHandler WeekChanged;
        public event Event.DateEventHandler MonthChanged;
        public event Event.DateEventHandler YearChanged;

        private bool _isFirstEnter;
        private int _secondStampNow;
        private bool _stop;


        public virtual int Interval
        {
            get;
            set;
        }

        /// <summary>
        /// Seconds subtracted from the clock before the day, week, month and year checks. For
        /// example, 3600 moves the day boundary from midnight to 01:00.
        /// </summary>
        public int ZeroPointSeekSecond
        {
            get;
            set;
        }

        public bool IsFirstEnter
        {
            get
            {
                return _isFirstEnter;
            }

            set
            {
                _isFirstEnter = value;
            }
        }

        public DateTime LastSignInDateTime
        {
            get;
            set;
        }

        public DateTrigger()
        {
            this._secondStampNow = GalriVia.DateTimeBLL.CurrentSecondStamp();
            this.Interval = 1000;

            // The loop starts here, before any object initializer runs, so the first reference
            // times use a ZeroPointSeekSecond of 0. Example: if the trigger is built at 00:30 and
            // then given 3600, the first pass sees a shifted time on the previous day and raises
            // DateChanged.
            this.StartTiming();
        }



        private void StartTiming()
        {
            DateTime Last = DateTimeZeroPointSeekSecond();
            DateTime LastDay = DateTimeZeroPointSeekSecond();
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += (sender, e) =>
            {
                do
                {
                    // This is a one-shot override of the day reference. Set LastSignInDateTime
                    // before setting IsFirstEnter, or the loop may copy the default DateTime and
                    // raise DateChanged on its next pass.
                    if (IsFirstEnter)
                    {
                        LastDay = LastSignInDateTime;
                        IsFirstEnter = false;
                    }
                    int count = 0;

                    // The day check compares against LastDay, while the week, month and year
                    // checks compare against Last. Both references reset together whenever any
                    // check fires. A year change also fires the month check, because December and
                    // January differ.
                    if (IsTriggerNewDate(LastDay)) { count++; }
                    if (IsTriggerNewWeek(Last)) { count++; }
                    if (IsTriggerNewMonth(Last)) { count++; }
                    if (IsTriggerNewYear(Last)) { count++; }

                    if (count != 0)
                    {
                        Last = DateTimeZeroPointSeekSecond();
                        LastDay = DateTimeZeroPointSeekSecond();
                    }


                    // Interval is read again on every pass, in milliseconds, so a new value takes
                    // effect after the current sleep; the constructor sets it to 1000.
                    System.Threading.Thread.Sleep(Interval);
                } while (!_stop);
            };
            bw.RunWorkerAsync();
        }





        private bool IsTriggerNewDate(DateTime Last)
        {
            DateTime Now = this.DateTimeZeroPointSeekSecond();
            if (Last.Date != Now.Date)
            {
                if (DateChanged != null)
                {
                    // DateChanged carries the shifted time, while the week, month and year events
                    // carry the unshifted DateTime.Now. With ZeroPointSeekSecond set to 3600, a
                    // day change detected at 01:00 reports 00:00.
                    DateChanged(this, new Event.DateEventArgs
                    {
                        Date = this.DateTimeZeroPointSeekSecond()
                    });
                }

                return true;
            }

            return false;
        }

        private bool IsTriggerNewWeek(DateTime Last)
        {
            int LastWeekNum = GalriVia.DateTimeBLL.WeekStartStampByDate(Last);
            int NowWeekNum = GalriVia.DateTimeBLL.WeekStartStampByDate(this.DateTimeZeroPointSeekSecond());

            if (LastWeekNum != NowWeekNum)
            {
                if (WeekChanged != null)
                {
                    WeekChanged(this, new Event.DateEventArgs
                    {
                        Date = DateTime.Now
                    });
                }
                return true;
            }
            return false;
        }

        private bool IsTriggerNewMonth(DateTime Last)
        {
            // Compares month numbers only, so the year takes no part in this check.
            if (Last.Month != this.DateTimeZeroPointSeekSecond().Month)
            {
                if (MonthChanged != null)
                {
                    MonthChanged(this, new Event.DateEventArgs
                    {
                        Date = DateTime.Now
                    });
                }
                return true;
            }
            return false;
        }

        private bool IsTriggerNewYear(DateTime Last)
        {
            if (Last.Year != this.DateTimeZeroPointSeekSecond().Year)
            {
                if (YearChanged != null)
                {
                    YearChanged(this, new Event.DateEventArgs
                    {
                        Date = DateTime.Now
                    });
                }
                return true;
            }
            return false;
        }

        private DateTime DateTimeZeroPointSeekSecond()
        {
            // Shifts the clock back by ZeroPointSeekSecond seconds; a negative value shifts it
            // forward instead.
            return DateTime.Now.AddSeconds(-1 * ZeroPointSeekSecond);
        }





    }
}
