/*
 * Carries the moment a DateTrigger boundary event reports to its handlers.
 */
using System;

namespace GalriVia.Model.Event
{
    public class DateEventArgs
    {
        public DateTime Date
        {
            get;
            set;
        }
    }
}
